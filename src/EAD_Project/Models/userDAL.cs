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
             var exe = db.users.Where(x => x.Name.Equals(name)).Count();

            if (exe == 0)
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

            var book = db.bookings.Where(x => x.userID == uid);
            
            List<booking> b = book.ToList();
            List<car> c = new List<car>();
            car car;
            foreach (booking book1 in b) { 
              car =  db.cars.First(x => x.Id == book1.carID);
                c.Add(car);
            }

            return c;
            
        } 

        public void CancelBooking(int uid,int cid) {
            var car = db.bookings.First(x => x.carID == cid && x.userID == uid);
                var user = db.users.First(x => x.Id == uid);
                user.bookings = user.bookings - 1;
                db.bookings.Remove(car);              
                db.SaveChanges();

        }

        public List<car> getCar(string make)
        {
            List<car> cars = new List<car>();
            var exe = db.cars.Where(x => x.model.Equals(make)); 
                        
                cars = exe.ToList();
            
            return cars;
        }

        public List<car> getAllCar()
        {

                List<car> cars; 
                var exe = db.cars.Select(x => x);

                cars = exe.ToList();

            return cars;
        }

        public bool saveBooking(int cid,int uid)
        {
            var user = db.users.First(x => x.Id == uid);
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
            var exe = db.cars.First(x => x.Id.Equals(cid));

            return exe;
        }

        public void deleteCar(int cid)
        {
            var exe = db.cars.First(x => x.Id.Equals(cid));
            db.cars.Remove(exe);
            db.SaveChanges();
        }

        public int getUser(string name, string pass)
        {
                var exe = db.users.Where(x => x.Name.Equals(name) && x.password.Equals(pass));
                foreach (user user in exe)
                {
                    int uid = user.Id;
                    return uid;
                }
                return 0;
        }

        public int LoginVerify(string name, string pass)
        {
            var exe = db.users.Where(x => x.Name.Equals(name) && x.password.Equals(pass)).Count();

                return exe;
        }

        public List<model> getModel(int id)
        {
            List<model> m = new List<model>();
            var exe1 = db.models.Where(x => x.makeID.Equals(id));

            m = exe1.ToList();

            return m;
        }

        public void saveMsg(int uid, string msg) {
            message m = new message();
            m.msg = msg;
            m.userID = uid;
            db.messages.Add(m);
            db.SaveChanges();
        }
        public specialOffer getOffer() {
           var s = db.specialOffers.OrderByDescending(x => x.Id).FirstOrDefault();
            return s;
        }


    }
}
