/*
 * Stores a new user through its own context and saves immediately, so each call commits one row.
 */
using System.Web;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace EAD_Project.Models
{
    public class UserClass : IUser
    {
        Database1Entities6 db = new Database1Entities6();
        public void addUser(User u)
        {
            db.Users.Add(u);
            db.SaveChanges();
        }
    }
}
