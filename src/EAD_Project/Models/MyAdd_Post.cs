/*
 * Stores and deletes posts through a database context that each instance creates and keeps for its
 * lifetime.
 */
namespace EAD_Project.Models
{
    using System;
    using System.Collections.Generic;

    public class MYAdd_POST : IinterfaceAddPOST
    {
        Database1Entities3 db = new Database1Entities3();
        public bool saveAdd(ADD_POST ap)
        {
            // The date is stamped at save time as the server's short date string, overwriting any
            // value the caller set.
            ap.date = DateTime.Now.ToShortDateString();
            db.ADD_POST.Add(ap);
            db.SaveChanges();
            return true;
        }

        public void removePost(int id)
        {
            ADD_POST post = db.ADD_POST.Find(id);
            // An unknown id is ignored, so nothing is removed or saved.
            if (post != null)
            {
                db.ADD_POST.Remove(post);
                db.SaveChanges();
            }
        }
    }
}
