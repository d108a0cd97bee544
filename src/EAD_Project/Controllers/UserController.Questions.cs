/*
 * Handles sign-up through the res field. Create stores a valid User and shows the interests page
 * with the new username. checking_user reports as JSON whether a name is already taken.
 * Save_intrest turns four posted fields into 0/1 flags and stores them as one Interest row for the
 * posted username.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Ead_project.Models;

namespace EAD_Project.Controllers
{
    public partial class UserController : Controller
    {
        IuserRes res;

        public ViewResult Intrests()
        { 
            return View();
        }

        [HttpPost]
        public ActionResult Create(User u)
        {
            // Invalid input is not saved and sends the user back to Home/Index.
            if (ModelState.IsValid)
            {
                res.save(u);
                ViewBag.uname = u.Username;
                return View("Intrests");
            }
            else
            return RedirectToAction("Index","Home");
        }

        public JsonResult checking_user()
        {
            string name = Request["UserName"];
            // True means a user with that key already exists, because check_user looks the name up
            // by primary key.
            bool exist = res.check_user(name);


            return Json(exist, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Save_intrest()
        {
            
            int sports =0;
            int movies =0;
            int studies =0;
            int csharp =0;
          
            // An unchecked box may not be posted at all, so each field is null-checked before
            // Equals. A flag becomes 1 only on an exact match: text1=value1 gives Sports 1, and a
            // missing or different value leaves it 0.
            if (Request["text1"]!=null &&Request["text1"].Equals("value1") )
            {
                sports = 1;
            }
            if (Request["text2"] !=null && Request["text2"].Equals("value2"))
            {
                movies = 1;
            }
            if (Request["text3"]!=null && Request["text3"].Equals("value3"))
            {
                studies = 1;
            }
            if (Request["text4"]!=null && Request["text4"].Equals("value4"))
            {
                csharp = 1;
            }

            string name = Request["Username"];

            Interest i = new Interest();

            i.Sports = sports;
            i.Movies = movies;
            i.Studies = studies;
            i.CSharp = csharp;
            i.Username = name;

            res.save_inter(i);
            return RedirectToAction("Login", "Home");
        }
    }
}
