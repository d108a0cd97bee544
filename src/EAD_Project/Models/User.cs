/*
 * Saves Login records and returns all of them, each call using its own short-lived
 * Database1Entities2 context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace EAD_Project.Models
{
    public class User:IUser
    {
        public void save(Login lg)
        {
            using(var db=new Database1Entities2())
            {
                db.Logins.Add(lg);
                db.SaveChanges();
            }
        }
        public List<Login>login()
        {
            using (var db = new Database1Entities2())
            {
                // Every Login row is loaded without filtering; ToList runs the query before the
                // context is disposed.
                return db.Logins.ToList();
            }
        }
    }
}
