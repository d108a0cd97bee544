/*
 * Queries users and movies through a new Database1Entities3 context per call. It repeats
 * UserRepository's login, user lookup, sign-up and movie-search logic, but does not implement
 * IUserRepository.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Collections.Generic;

namespace Ead_Project.Models
{
    public class AccountV
    {
        public List<User1> CheckLogin(User1 u)
        {
            {
                // Returns each user whose UserName and Password both equal the probe's; an empty
                // list means the credentials do not match.
                var v = from x in new Database1Entities3().User1
                        where x.UserName.Equals(u.UserName) && u.Password == x.Password
                           select x;
                List<User1> res = new List<User1>();
                foreach (var x in v)
                {

                    res.Add(x);
                }
                return res;
            }
        }

        public List<User1> FindUser(User1 u)
        {
            {
                // Matches on UserName only; the probe's other fields play no part.
                var v = from x in new Database1Entities3().User1
                        where x.UserName.Equals(u.UserName)
                        select x;

                List<User1> res = new List<User1>();
                foreach (var x in v)
                {
                    res.Add(x);
                }
                return res;
            }
        }

        public void AddUser(User1 u)
        {
            Database1Entities3 p = new Database1Entities3();
            p.User1.Add(u);
            p.SaveChanges();
        }

        public List<Movie1> FindMovie(Movie1 m)
        {
            List<Movie1> res = new List<Movie1>();
            Database1Entities3 p = new Database1Entities3();
            // Prefix match on Name, so "Up" finds both "Up" and "Upgrade"; the results are
            // materialized with ToList and then copied into a second list.
            List<Movie1> v = (from u in p.Movie1
                               where u.Name.StartsWith(m.Name)
                               select u).ToList<Movie1>();
            foreach (var x in v)
            {
                res.Add(x);
            }
            return res;
        }
    }
}
