/*
 * Serves the admin side of the movie catalogue: the movie list, a genre pie-chart page, and forms
 * that add, update or delete movies through IUserRepository. Add and update posts first save any
 * uploaded image files under /Content/Movies and point the movie's PathImage at the last saved
 * file, then write the movie. Update and delete act only when CheckAvailability finds a movie with
 * the posted name, because the repository locates records by name. Each completed post redirects
 * back to the AMovies list.
 */
using Ead_Project.Models;
using EAD_Project.Utils;
using System;
using System.Collections.Generic;

using System.IO;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class AdminController : Controller
    {
        /// <summary>
        /// Data source for the movie list, the genre counts and every add, update and delete action
        /// in this part of the controller.
        /// </summary>
        private IUserRepository repo;

        public ActionResult AMovies()
        {
            List<MoviePartial> res = new List<MoviePartial>();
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
            return View("AMovies", res);
        }
        public ActionResult Graphs_1()
        {
            // checkGraphs returns three counts, in the order horror, action, animated.
            List<int> list = repo.checkGraphs();
            double sum = list[0] + list[1] + list[2];
            // When no movie has one of these genres, all three angles are "0", which also avoids
            // dividing by zero below.
            if (sum == 0)
            {
                ViewBag.h = ViewBag.a = ViewBag.anim = "0";
                return View();
            }
            double h = list[0] / sum * 360;
            double a = list[1] / sum * 360;
            double anim = list[2] / sum * 360;
            // Convert.ToInt16 rounds each angle to the nearest whole number, so the three angles
            // can add up to slightly more or less than 360.
            int h1 = Convert.ToInt16(h);
            int a1 = Convert.ToInt16(a);
            int anim1 = Convert.ToInt16(anim);
            int total = h1 + a1 + anim1;
            // The rounding difference is absorbed by the horror slice. For counts 3, 3, 1: the sum
            // is 7, the angles 154.29, 154.29 and 51.43 round to 154, 154 and 51, which total 359,
            // so h1 becomes 155.
            if (total < 360)
            {
                h1 = h1 + (360 - total);
            }
            else if (total > 360)
            {
                h1 = h1 - (total - 360);
            }
            
            ViewBag.h = h1.ToString();
            
            ViewBag.a = a1.ToString();
            ViewBag.anim = anim1.ToString();
            return View();
        }
        public ActionResult Logout()
        {
            Session.Clear();

            return RedirectToAction("Login", "Account");
        }
        // GET: Admin
        public ActionResult AddMovie()
        {
            
            return View();
        }

        // GET: Admin
        public ActionResult DeleteMovie()
        {
            
            return View();
        }

        // GET: Admin
        public ActionResult UpdateMovie()
        {

           
            return View();
        }
        public ActionResult AddMovie1()
        {
            return View();
        }
        public ActionResult UpdateMovie1()
        {
            return View();
        }
        // POST: Admin
        [HttpPost]
        public ActionResult AddMovie1(Movie1 movie)
        {
            string movieName = movie.Name;
            for (int i = 0; i < Request.Files.Count; i++)
            {
                var file = Request.Files[i];

                // GetFileName drops any client-side directory part, so the file lands directly in
                // /Content/Movies.
                var fileName = System.IO.Path.GetFileName(file.FileName);
                // A non-image aborts the whole post back to the form without adding the movie.
                // Files earlier in the loop have already been saved to disk.
                if (!App_Utils.isImage(fileName))
                    return RedirectToAction("AddMovie1");
                var path = System.IO.Path.Combine(
                    Server.MapPath("/Content/Movies"), fileName
                );
                // With several files, PathImage ends up pointing at the last one; with none, it
                // keeps the posted value.
                movie.PathImage = "/Content/Movies/" + fileName;
                file.SaveAs(path);
            }
            repo.AddMovie(movie);
            
            return RedirectToAction("AMovies", "Admin");
        }

        // POST: Admin
        [HttpPost]
        public ActionResult DeleteMovie1(Movie1 movie)
        {
            
            // DeleteMovie uses First() on a name match, which throws when nothing matches, so this
            // existence check guards it.
            if (repo.CheckAvailability(movie))
            {
                repo.DeleteMovie(movie);
            }

            return RedirectToAction("AMovies");
        }
        [HttpPost]
        public ActionResult UpdateMovie1(Movie1 movie)
        {

            for (int i = 0; i < Request.Files.Count; i++)
            {
                var file = Request.Files[i];

                var fileName = System.IO.Path.GetFileName(file.FileName);
                if (!App_Utils.isImage(fileName))
                    return RedirectToAction("UpdateMovie1");
                var path = System.IO.Path.Combine(
                    Server.MapPath("/Content/Movies"), fileName
                );
                movie.PathImage = "/Content/Movies/" + fileName;
                file.SaveAs(path);
            }
                // UpdateMovie copies every field, PathImage included. When no file was uploaded,
                // the stored image path is replaced by whatever the form posted.
                if (repo.CheckAvailability(movie))
            {
                repo.UpdateMovie(movie);
            }

            return RedirectToAction("AMovies");
        }
    }
}
