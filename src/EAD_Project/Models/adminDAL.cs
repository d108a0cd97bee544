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
           List<model> m = new List<model>();
            var exe1 = db.models.Where(x => x.makeID.Equals(id));
            
            m = exe1.ToList();
            return m;
        }

        public user getUsers(int uid)
        {
            var user = db.users.First(x => x.Id == uid);
            return user;
        }

        public List<booking> getBookings()
        {
            List<booking> b;
            var exe2 = db.bookings.Select(x => x);
            b = exe2.ToList();
            return b;
        }

        public car getCars(int cid)
        {
            var exe3 = db.cars.First(x => x.Id == cid);

            return exe3;
        }

        public List<user> getAllUsers()
        {
            List<user> users;
            var exe = db.users.Select(x => x);
            users = exe.ToList(); 
            return users;
        }

        public void saveOffer(string msg)
        {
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
