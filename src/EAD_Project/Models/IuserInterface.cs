/*
 * Data operations for login, registration, cars, bookings, messages and offers, implemented by
 * userDAL. verify returns true when a name is not taken, and LoginVerify returns a count of
 * matching rows.
 */
using System.Collections.Generic;

namespace Ead_Project.Models
{
    public interface IuserInterface
    {
        bool verify(string name);
        void save(user us);

        List<model> getModel(int id);
        int LoginVerify(string name, string pass);
        List<car> getAllCar();
        void CancelBooking(int uid, int cid);
        bool saveBooking(int cid, int uid);
        int getUser(string name, string pass);
        List<car> getCar(string modelName);
        List<car> getBookings(int uid);
        specialOffer getOffer();
        car getACar(int cid);
        void saveMsg(int uid, string msg);
        void deleteCar(int cid);
    }
}
