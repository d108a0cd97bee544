/*
 * Implements IUserRepository on Entity Framework, opening a fresh Database1Entities3 context
 * inside each method. No tracked state is shared between calls, and each write saves immediately.
 * Users are found by UserName, or by UserName and Password for sign-in. Movies are searched by
 * name prefix and are updated, deleted or checked for existence by exact Name, which serves as the
 * lookup key instead of Id. checkGraphs reduces the movie table to three genre counts for the
 * admin chart.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;

// User and Admin
namespace Ead_Project.Models
{
    public class UserRepository : IUserRepository
    {
        public List<Movie1> MoviesAll()
        {
            // Loads the whole movie table in one query.
            return new Database1Entities3().Movie1.ToList();
        }

        public List<User1> CheckLogin(User1 u)
        {
            {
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
            // Prefix match, so an m.Name of "Up" matches both "Up" and "Upgrade".
            List<Movie1> v = (from u in p.Movie1
                         where u.Name.StartsWith(m.Name)
                         select u).ToList<Movie1>();
            foreach(var x in v)
            {
                res.Add(x);
            }
            return res;
        }

        public void AddMovie(Movie1 m)
        {
            Database1Entities3 p = new Database1Entities3();
            p.Movie1.Add(m);
            p.SaveChanges();
        }

        public void UpdateMovie(Movie1 m)
        {
            Database1Entities3 p = new Database1Entities3();
            // Finds the stored row by exact name; First() throws if none matches, which is why the
            // controller calls CheckAvailability first. Every field, PathImage included, is then
            // overwritten from m, so null posted values become null in the database.
            Movie1 j = (from x in p.Movie1
                        where x.Name == m.Name
                        select x).First();
            j.Name = m.Name;
            j.MovieType = m.MovieType;
            j.PathImage = m.PathImage;
            j.Showing = m.Showing;
            j.Timings = m.Timings;
            j.Actors = m.Actors;
            j.Description = m.Description;
            j.Directors = m.Directors;
            p.SaveChanges();    
        }

        public void DeleteMovie(Movie1 m)
        {
            Database1Entities3 p = new Database1Entities3();

            // Same exact-name lookup as UpdateMovie; when several rows share a name, only the
            // first one is removed.
            Movie1 j = (from x in p.Movie1
                        where x.Name == m.Name
                        select x).First();
            p.Movie1.Remove(j);
            p.SaveChanges();
        }

        public Boolean CheckAvailability(Movie1 m)
        {
            Database1Entities3 p = new Database1Entities3();
            // Returns true on the first matching row without reading the rest, and false when the
            // query yields nothing.
            foreach(var x in  (from u in p.Movie1
                               where u.Name == m.Name
                               select u))
            {
                return true;
            }
            return false;
        }
        public List<int> checkGraphs()
        {
            List<int> res = new List<int>();
            int horror = 0;
            int action = 0;
            int animated = 0;
            // Counts a movie only when its MovieType is one of the three genres, written
            // capitalized or all-lowercase. Other spellings such as "HORROR", and all other
            // genres, are not counted.
            foreach (var x in (from u in new Database1Entities3().Movie1
                               select u))
            {

                if (x.MovieType == "Horror" || x.MovieType == "horror")
                {
                    horror++;
                }
                if (x.MovieType == "Action" || x.MovieType == "action")
                {
                    action++;
                }
                if (x.MovieType == "Animated" || x.MovieType == "animated")
                {
                    animated++;
                }
            }
            // Graphs_1 reads these counts as indices 0, 1 and 2, so the order horror, action,
            // animated must be kept.
            res.Add(horror);
            res.Add(action);
            res.Add(animated);
            return res;
        }
    }
}
