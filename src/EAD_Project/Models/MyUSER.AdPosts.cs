/*
 * Checks login credentials against stored users and adds new users, each instance using its own
 * database context.
 */
namespace EAD_Project.Models
{
    using System;
    using System.Linq;

    public class MyUSER : IinterfaceUser
    {
        Database1Entities3 db = new Database1Entities3();

        /// <summary>
        /// Returns "not exist" when no user matches both email and password, and "admin" when a
        /// matching row equals the fixed admin credentials. Any other match returns "not admin".
        /// </summary>
        public string verifyID(string e, string p)
        {
            bool a = false;
            var obj = from x
                      in db.USERs
                      where x.email.Equals(e) && x.password.Equals(p)
                      select x;
            // Count runs one query, and the loop below enumerates the same query again, so the
            // database is read twice.
            if (obj.Count() == 0)
            {
                return "not exist";
            }
            foreach (var i in obj)
            {
                if (i.email.Equals("admin@mail.example") && i.password.Equals("ADMIN_PASSWORD"))
                {
                    a = true;
                    break;
                }
            }
            if (a == true)
            {
                return "admin";
            }
            return "not admin";
        }

        public bool saveUser(USER u)
        {
            db.USERs.Add(u);
            db.SaveChanges();
            return true;
        }

        public void updateUser(string u)
        {
        }
    }
}
