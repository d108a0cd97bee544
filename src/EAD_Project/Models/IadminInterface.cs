/*
 * Data operations used by the admin controller; adminDAL implements them, and the Ninject setup
 * binds this interface to it.
 */
using System.Collections.Generic;

namespace Ead_Project.Models
{
    public interface IadminInterface {
        void saveCar(car c);
        List<model> getModel(int id);
        List<booking> getBookings();
        car getCars(int cid);
        user getUsers(int uid);
        List<user> getAllUsers();
        void saveOffer(string msg);
        void updateCar(car c);
    }

}
