/*
 * Entity Framework implementation of IuserInterface, with one Database1Entities context for each
 * instance. Each user row has a bookings counter that saveBooking and CancelBooking change along
 * with the booking rows, which caps a user at two bookings. Login checks require an exact match on
 * both name and password. Lookups by Id use First, which throws when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Ead_Project.Models
{
    public class userDAL : IuserInterface
    {
        Database1Entities db = new Database1Entities();
        public bool verify(string name)
        {
             int count = db.users.Where(x => x.Name.Equals(name)).Count();

            if (count == 0)
            {
                return true; // 0 shows that this name doesn't exit in db
            }
            else { return false; } // 1 shows that this name does exit in db

        }

        public void save(user us)
        {
            db.users.Add(us);
            db.SaveChanges();
        }

        public List<car> getBookings(int uid)
        {

            // The user's bookings are loaded with ToList first, then a separate query fetches each
            // booked car in booking order.
            List<booking> bookings = db.bookings.Where(x => x.userID == uid).ToList();
            List<car> cars = new List<car>();
            foreach (booking book in bookings) { 
                cars.Add(db.cars.First(x => x.Id == book.carID));
            }

            return cars;
            
        } 

        public void CancelBooking(int uid,int cid) {
            // Only the first booking matching this user and car is removed, so a car booked twice
            // keeps one booking. The counter drops by one in the same SaveChanges call.
            var booking = db.bookings.First(x => x.carID == cid && x.userID == uid);
                var user = db.users.First(x => x.Id == uid);
                user.bookings = user.bookings - 1;
                db.bookings.Remove(booking);              
                db.SaveChanges();

        }

        public List<car> getCar(string modelName)
        {
            return db.cars.Where(x => x.model.Equals(modelName)).ToList();
        }

        public List<car> getAllCar()
        {
            return db.cars.ToList();
        }

        public bool saveBooking(int cid,int uid)
        {
            var user = db.users.First(x => x.Id == uid);
            // With a counter of 0 or 1 the booking is added and the counter rises, e.g. 1 becomes
            // 2. At 2 the method returns false and writes nothing.
            if (user.bookings < 2)
            {
                user.bookings = user.bookings + 1;
                booking book = new booking();
                book.carID = cid;
                book.userID = uid;
                db.bookings.Add(book);
                db.SaveChanges();
                return true;
            }
            else { return false; }
        }

        public car getACar(int cid)
        {
            return db.cars.First(x => x.Id.Equals(cid));
        }

        public void deleteCar(int cid)
        {
            var car = db.cars.First(x => x.Id.Equals(cid));
            db.cars.Remove(car);
            db.SaveChanges();
        }

        public int getUser(string name, string pass)
        {
                // Returns the Id of the first user matching both name and password, or 0 when none
                // does. 0 is also the logged-out uid, so user pages stay closed.
                var users = db.users.Where(x => x.Name.Equals(name) && x.password.Equals(pass));
                foreach (user user in users)
                {
                    return user.Id;
                }
                return 0;
        }

        public int LoginVerify(string name, string pass)
        {
            // Counts the rows matching both name and password; HomeController.verify treats any
            // count of 1 or more as a successful login.
            return db.users.Where(x => x.Name.Equals(name) && x.password.Equals(pass)).Count();
        }

        public List<model> getModel(int id)
        {
            return db.models.Where(x => x.makeID.Equals(id)).ToList();
        }

        public void saveMsg(int uid, string msg) {
            message m = new message();
            m.msg = msg;
            m.userID = uid;
            db.messages.Add(m);
            db.SaveChanges();
        }
        public specialOffer getOffer() {
            // Sorting by Id in descending order makes the newest offer come first; FirstOrDefault
            // gives null when the table is empty.
            return db.specialOffers.OrderByDescending(x => x.Id).FirstOrDefault();
        }


    }
}
