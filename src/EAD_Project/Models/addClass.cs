/*
 * Implements ad storage over one context held for the object's lifetime. Each method loads rows,
 * changes tracked entities and calls SaveChanges once. Posting links an ad to the user whose
 * userName equals the ad's name, or to 0 when none matches. Status is the text active or inactive.
 * Search filters by one of eleven fixed categories chosen by id, or else by exact city and title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace EAD_Project.Models
{
    public class addClass : IAd
    {
        /// <summary>
        /// Every method shares this context, so entities it loads stay tracked between calls on the
        /// same instance.
        /// </summary>
        Database1Entities6 db = new Database1Entities6();

        public void postAd(Ad a)
        {
            // This reads all users and compares them one by one. The first match wins, so
            // duplicate user names link to whichever row comes back first.
            var user = from x in db.Users select x;
            int uid = 0;
            foreach (var q in user)
            {
                if (q.userName == a.name)
                {
                    uid = q.userId;
                    break;
                }
            }
            // Any status, uid or date sent by the caller is overwritten, so a new ad always starts
            // active, stamped with the server's local time as text.
            a.status = "active";
            a.uid = uid;
            a.date = DateTime.Now.ToString();
            db.Ads.Add(a);
            db.SaveChanges();
        }
        public void updateCommit(Ad n, int id)
        {
            // First throws InvalidOperationException when no ad has this id, so nothing is saved.
            Ad old = (from x in db.Ads where x.adId == id select x).First();
            // Only these fields are copied, so status, uid and date keep their stored values,
            // while null fields in n overwrite stored ones.
            old.category = n.category;
            old.title = n.title;
            old.description = n.description;
            old.price = n.price;
            old.name = n.name;
            old.image = n.image;
            old.email = n.email;
            old.phoneNo = n.phoneNo;
            old.state = n.state;
            old.city = n.city;
            db.SaveChanges();
        }
        public void deactivateAd(int id)
        {
            // The row stays and only its status text changes; activateAd reverses this.
            Ad a = (from x in db.Ads where x.adId == id select x).First();
            a.status = "inactive";
            db.SaveChanges();
        }
        public void deleteAd(int id)
        {
            // Unlike deactivateAd, this removes the row itself, and a missing id throws before
            // anything is deleted.
            Ad a = (from x in db.Ads where x.adId == id select x).First();
            db.Ads.Remove(a);
            db.SaveChanges();
        }
        public void activateAd(int id)
        {
            Ad a = (from x in db.Ads where x.adId == id select x).First();
            a.status = "active";
            db.SaveChanges();
        }
        /// <summary>
        /// An id from 1 to 11 picks a fixed category name and ignores loc and text. For example,
        /// search(null, null, 3) returns every ad whose category is exactly Vehicles. Id 0 or any
        /// other value falls through to the city and title search.
        /// </summary>
        public List<Ad> search(string loc, string text,int id=0)
        {
            if (id == 1)
            {
                var ads = from x in db.Ads where x.category == "Mobiles & Tablets" select x;
                return ads.ToList();
            }
            else if (id == 2)
            {
                var ads = from x in db.Ads where x.category == "Electronic & Computers" select x;
                return ads.ToList();
            }
            else if (id == 3)
            {
                var ads = from x in db.Ads where x.category == "Vehicles" select x;
                return ads.ToList();
            }
            else if (id == 4)
            {
                var ads = from x in db.Ads where x.category == "Home & Furniture" select x;
                return ads.ToList();
            }
            else if (id == 5)
            {
                var ads = from x in db.Ads where x.category == "Animals" select x;
                return ads.ToList();
            }
            else if (id == 6)
            {
                var ads = from x in db.Ads where x.category == "Books, Sport & Hobbies" select x;
                return ads.ToList();
            }
            else if (id == 7)
            {
                var ads = from x in db.Ads where x.category == "Fashion & Beauty" select x;
                return ads.ToList();
            }
            else if (id == 8)
            {
                var ads = from x in db.Ads where x.category == "Kids & Baby Products" select x;
                return ads.ToList();
            }
            else if (id == 9)
            {
                var ads = from x in db.Ads where x.category == "Services" select x;
                return ads.ToList();
            }
            else if (id == 10)
            {
                var ads = from x in db.Ads where x.category == "Jobs" select x;
                return ads.ToList();
            }
            else if (id == 11)
            {
                var ads = from x in db.Ads where x.category == "Real State" select x;
                return ads.ToList();
            }
            else
            {
                // Both filters use exact equality, so a partial title matches nothing.
                if (loc != null && text != null)
                {
                    var ads = from x in db.Ads
                              where ((x.city == loc) && (x.title == text))
                              select x;
                    return ads.ToList();
                }
                else if (loc == null && text == null)
                {
                    // With no filters, every ad is returned, whatever its status.
                    var ads = db.Ads;
                    return ads.ToList();
                }
                else if (loc == null && text != null)
                {
                    var ads = from x in db.Ads
                              where ((x.title == text))
                              select x;
                    return ads.ToList();
                }
                else if (loc != null && text == null)
                {
                    var ads = from x in db.Ads
                              where ((x.city == loc))
                              select x;
                    return ads.ToList();
                }
                else
                {
                    return db.Ads.ToList();
                }
            }
        }
    }
}
