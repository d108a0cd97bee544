/*
 * Entity Framework implementation of IadminInterface, with one Database1Entities context for each
 * instance. Every write calls SaveChanges immediately. Single-row lookups use First, which throws
 * InvalidOperationException when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Ead_Project.Models
{
    public class adminDAL : IadminInterface
    {
        Database1Entities db = new Database1Entities();
        public void saveCar(car c)
        {
            db.cars.Add(c);
            db.SaveChanges();
        }

        public List<model> getModel(int id)
        {
            // Lists the models whose makeID equals the given make Id; an unknown make yields an
            // empty list.
            return db.models.Where(x => x.makeID.Equals(id)).ToList();
        }

        public user getUsers(int uid)
        {
            return db.users.First(x => x.Id == uid);
        }

        public List<booking> getBookings()
        {
            return db.bookings.ToList();
        }

        public car getCars(int cid)
        {
            return db.cars.First(x => x.Id == cid);
        }

        public List<user> getAllUsers()
        {
            return db.users.ToList();
        }

        public void saveOffer(string msg)
        {
            // The new offer row leaves Id unset and stores only the offer text.
            specialOffer spec = new specialOffer();
            spec.offer = msg;
            db.specialOffers.Add(spec);
            db.SaveChanges();
        }

        public void updateCar(car c)
        {
           var cc = db.cars.First(x => x.Id.Equals(c.Id));
           cc = c;
           
            db.SaveChanges();
        }


    }
}
