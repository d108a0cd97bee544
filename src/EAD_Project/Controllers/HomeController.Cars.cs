/*
 * Entry and account actions: Index clears both session flags, verify logs in either the admin or a
 * normal user, save registers a new user, and GetStatus reports whether a user name is still free.
 * All database checks go through the userDAL held in the udal field.
 */
using Ead_Project.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class HomeController : Controller
    {
        IuserInterface udal = new userDAL();
        public ActionResult Index()
        {
            // Resetting uid and aid to 0 logs out both roles, because the user pages require uid
            // above 0 and the admin pages require aid equal to 1.
            Session["uid"] = 0;
            Session["aid"] = 0;
            return View();
        }

        public JsonResult GetStatus()
        {
            string name = Request["u"];

            // verify returns true when no user has this name, so true here means the name is
            // available.
            bool verified = udal.verify(name);

            if (verified)
            {
                return Json(true, JsonRequestBehavior.AllowGet); 
            }
            else {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult verify(user u)
        {
            if (!string.IsNullOrEmpty(u.Name) && !string.IsNullOrEmpty(u.password))
            {
                string userName = u.Name;
                string userPass = u.password;

                int flag = udal.LoginVerify(userName, userPass);
                // The admin is recognised by the literal name "admin" plus at least one row
                // matching name and password; any other match stores that user's Id in
                // Session["uid"].
                if (userName.Equals("admin") && flag >= 1)

                {
                    Session["aid"] = 1;
                    return RedirectToAction("Index", "Admin");
                }
                else if (flag >= 1)
                {                  
                    Session["uid"] = udal.getUser(userName,userPass);
                    return RedirectToAction("SearchCar", "User");
                }
                else
                {
                    return RedirectToAction("Index");
                }
            }
            else
            {
                return RedirectToAction("Index");
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult save(user us) {
            // Name and password are taken from the "name" and "pass" form fields, overriding the
            // bound values; the user is saved only when all six fields are filled and the name is
            // unused, and every case ends at Index.
            us.Name = Request["name"];
            us.password = Request["pass"];            
            if (!string.IsNullOrEmpty(us.Name) && !string.IsNullOrEmpty(us.password) && !string.IsNullOrEmpty(us.phone) && !string.IsNullOrEmpty(us.email) && !string.IsNullOrEmpty(us.city) && !string.IsNullOrEmpty(us.country) && udal.verify(us.Name))
            {
                udal.save(us);
            }
           
            return RedirectToAction("Index");
        }

        public ActionResult SignUp() {
            return View();
        }
    }
}
