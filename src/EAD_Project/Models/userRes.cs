/*
 * Data access for users, interests and questions. Each method opens its own Database1Entities4
 * context, does one add or lookup, and disposes it, so calls share no state. IuserRes is the
 * contract the controllers receive through Ninject.
 */
using System.Collections.Generic;
using System.Web;

namespace Ead_project.Models
{
    public class userRes : IuserRes
    {
        public void save(User u)
        {
            using (var db = new Database1Entities4())
            {
                db.Users.Add(u);
                db.SaveChanges();
            }
        }

        public void save_inter(Interest i)
        {
            using (var db = new Database1Entities4())
            {
                db.Interests.Add(i);
                db.SaveChanges();
            }
        }
        public void save_ques(Question q)
        {
            using (var db = new Database1Entities4())
            {
                db.Questions.Add(q);
                db.SaveChanges();
            }
        }

        public bool check_user(string s)
        {
            using (var db = new Database1Entities4())
            {



                // Find matches s against the primary key of Users; no match returns false, and any
                // match returns true.
                User user = db.Users.Find(s);

                if (user == null)
                {
                    return false;
                }
                else
                    return true;




            }
        }

    }
    public interface IuserRes
    {
        void save(User u);
        bool check_user(string s);
        void save_inter(Interest i);
        void save_ques(Question q);
    }
}
