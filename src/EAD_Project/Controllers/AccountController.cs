/*
 * Handles sign-in, sign-up, logout and public movie browsing, reading and writing users and movies
 * only through the injected IUserRepository. The session key "UserName" carries the login state.
 * CheckFieldsSignIn sets it to "1" for a user found by the repository or "2" for the configured
 * admin. Login redirects on those values and sets "Default" when the key is missing, and Logout
 * clears it. The sign-up and sign-in checks reply with short string codes in JSON, while the
 * search actions return a partial view of MoviePartial rows or a JSON string array.
 */
using Ead_Project.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;

namespace Ead_Project.Controllers
{
    public class AccountController : Controller
    {
        /// <summary>
        /// Set once by the constructor; every data action in this controller goes through it.
        /// </summary>
        private IUserRepository repo;

        public AccountController(IUserRepository u)
        {
            this.repo = u;
        }
       
        public ActionResult Logout()
        {
            // Clearing the whole session removes the "UserName" marker, so the next Login call
            // treats the visitor as new and resets it to "Default".
            Session.Clear();

            return RedirectToAction("Login", "Account");
        }
        public ActionResult search_movies1(String name1)
        {

            List<MoviePartial> res = new List<MoviePartial>();
            // An empty search string skips the query, and the partial view renders an empty list;
            // both branches render the same partial.
            if (name1 != "")
            {
                List<Movie1> m = repo.FindMovie(new Movie1
                {
                    Name = name1
                });

                // Only the display fields are copied here, so Showing and Timings stay null,
                // unlike in Showing().
                foreach (var k in m)
                {
                    MoviePartial x = new MoviePartial();
                    x.Name = k.Name;
                    x.PathImage = k.PathImage;
                    x.Description = k.Description;
                    x.Actors = k.Actors;
                    x.MovieType = k.MovieType;
                    x.Directors = k.Directors;
                    res.Add(x);
                   
                }
                return PartialView("~/Views/Shared/movie_partial.cshtml", res);
            }
            
            return PartialView("~/Views/Shared/movie_partial.cshtml", res);
        }
        public ActionResult Login()
        {
            // A missing marker means a first visit, so "Default" is stored and the form is shown.
            // "1" sends a signed-in user to the Home movie page and "2" sends the admin to the
            // admin movie list. Any other value, such as "Default", falls through to the form.
            if (Session["UserName"] == null)
            {
                Session["UserName"] = "Default";
            }
            else
            {
                if(Session["UserName"].ToString()=="1")
                {
                    return RedirectToAction("Movies", "Home");
                }
                else if (Session["UserName"].ToString() == "2")
                {
                    return RedirectToAction("AMovies", "Admin");
                }
            }
            return View();
        }
        public ActionResult SignUp()
        {
            return View();
        }
        public ActionResult Search()
        {
            return View();
        }
        public ActionResult Showing()
        {
            
            List<MoviePartial> res = new List<MoviePartial>();
            // Every display field, including Showing and Timings, is copied into view-model rows
            // for the Showing view.
            List<Movie1> list = repo.MoviesAll();

            foreach (var k in list)
            {
                MoviePartial x = new MoviePartial();
                x.Name = k.Name;
                x.PathImage = k.PathImage;
                x.Description = k.Description;
                x.Showing = k.Showing;
                x.Timings = k.Timings;
                x.Actors = k.Actors;
                x.MovieType = k.MovieType;
                x.Directors = k.Directors;
                res.Add(x);
            }
            return View("Showing", res);
        }
        public JsonResult Search_Movies(Movie1 m)
        {

            // FindMovie matches by name prefix, and each result becomes one "Name,PathImage"
            // string. For example, a movie "Up" with image "/Content/Movies/up.jpg" yields
            // "Up,/Content/Movies/up.jpg". An empty result gives an empty JSON array.
            List<Movie1> list = repo.FindMovie(m);
            int i = 0;
            var s = new String[list.Count];


            foreach (var k in list)



            {
                s[i] = k.Name + "," + k.PathImage;
                i++;

            }
            return Json(s, JsonRequestBehavior.AllowGet);
        }
       

        

        public JsonResult validate1(string name)
        {
            // Returns true when the user name is already taken, since FindUser matches on UserName
            // alone.
            List<User1> user = repo.FindUser(new User1
            { UserName = name });
            bool flag = false;
            if (user.Count != 0)
            {
                flag = true;
            }
            return Json(flag, JsonRequestBehavior.AllowGet);

        }
        // POST: SignUp
        [HttpPost]
        public JsonResult CheckFieldsSignUp(User1 u)
        {
            string message = "";

            //Check if empty3
            if (u.Email==null && u.Password==null && u.Name==null && u.UserName==null)
            {
                message = "5";
            }
            else if (u.Name == null)
            {
                message = "1";
            }
            else if (u.UserName == null)
            {
                message = "2";
            }
            else if (u.Email == null)
            {
                message = "3";
            }
            else if (u.Password == null)
            {
                message = "4";
            }
            else if (repo.FindUser(u).Count == 0)
            {
                repo.AddUser(u);
                message = "0";
            }
            else
            {
                message = "-1";
            }

            return Json(message, JsonRequestBehavior.AllowGet);
        }
        public ActionResult Admin()
        {
            // Uses the View(viewName, masterName) overload, rendering the "Index" view with
            // "Admin" as the master name.
            return View("Index","Admin");
        }

        public JsonResult CheckFieldsSignIn(string UserName, string Password)
        {
            string message = "";

            //Check if empty3
            if (UserName == "" && Password == "")
            {
                message = "3";
            }
            else if (UserName == "")
            {
                message = "1";
            }
            else if (Password == "")
            {
                message = "2";
            }
            else
            {
                // "0" means no stored user has that name and password; a match sets the session
                // marker to "1" and replies "-1".
                if (repo.CheckLogin(new User1 { UserName = UserName, Password = Password }).Count == 0)
                { message = "0"; }
                else
                {
                    Session["UserName"] = "1";
                    message = "-1";

                }
                // Runs after the repository check and overrides it. Credentials matching the
                // FilmAdminName and FilmAdminPassword app settings set the marker to "2" and reply
                // "-2", whether or not they also exist in the database.
                if (UserName == WebConfigurationManager.AppSettings["FilmAdminName"] && Password == WebConfigurationManager.AppSettings["FilmAdminPassword"])
                {
                    Session["UserName"] = "2";
                    message = "-2";
                }
            }

            //Display response
            return Json(message, JsonRequestBehavior.AllowGet);
        }

        
    }
}
