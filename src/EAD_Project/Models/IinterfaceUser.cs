/*
 * Contract for checking credentials, storing a user and updating a user.
 */
namespace EAD_Project.Models
{
    public interface IinterfaceUser
    {
        string verifyID(string e, string p);
        bool saveUser(USER u);
        void updateUser(string u);
    }
}
