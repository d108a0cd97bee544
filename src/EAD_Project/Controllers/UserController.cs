/*
 * Serves the shop's user pages: it lists mobiles, registers and signs in accounts, resets
 * passwords and keeps a session cart. Sign-in state lives in Session["username"], where the value
 * "ppp" written by newLogin counts as signed out. Each page action reads that value to choose the
 * "Log-in |" or "Log-out |" label in ViewBag.p. Listing and saving accounts goes through the
 * injected IUser, while the name check, password reset and mobile list query Database1Entities2
 * directly. The cart is a string in Session["mobile"] that AddToCart extends on each call and
 * parses back into Mobile objects for the view.
 */
using EAD_Project.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class UserController : Controller
    {
        IUser accounts;
        // GET: User
        public ActionResult Index()
        {
            Database1Entities2 d = new Database1Entities2();
            List<Mobile> m = d.Mobiles.ToList();
            // Pads the list by repeating its first mobile until the count is a multiple of four;
            // for example, 6 mobiles gain two copies of the first, giving 8.
            if (m.Count > 0)
            while (m.Count % 4 != 0)
            {
                m.Add(m.First());
            }
            // The view receives the padded count, not the number of stored mobiles.
            ViewBag.t = m.Count;
            if (Session["username"] != null)
            {
                string name = Session["username"].ToString();
                if (name.Equals("ppp"))
                {
                    ViewBag.p = "Log-in |";
                }
                else
                {
                    ViewBag.p = "Log-out |";
                }
            }
            else
            {
                ViewBag.p = "Log-in |";
            }
            return View(m);
        }
        public UserController(IUser accounts, Ead_project.Models.IuserRes res, Ead_Project.Models.IuserInterface obj)
        {
            this.accounts = accounts;
            this.res = res;
            udal = obj;
        }

        /// <summary>
        /// Returns true when some login already has exactly the name u, so true means the name is
        /// taken.
        /// </summary>
        public JsonResult check(string u)
        {
            Database1Entities2 d = new Database1Entities2();
            Login obj = d.Logins.Where(x => x.Name.Equals(u)).FirstOrDefault();
            if (obj != null)
                return Json(true, JsonRequestBehavior.AllowGet);
            else
                return Json(false, JsonRequestBehavior.AllowGet);
        }
        public ActionResult Save()
        {
            Login l = new Login();
            l.Name = Request["n"];
            l.Email = Request["email"];
            l.Password = Request["pwd"];
            // A blank Type keeps the new account from matching the "Admin" test in login.
            l.Type = " ";
            accounts.save(l);
            return Redirect("~/Home/Index");
        }
        public ActionResult login(Login lg)
        {
            List<Login> list = accounts.login();
            bool result = false;
            // Scans every account: an Admin with a matching name and password ends the method at
            // once, while a plain match only sets the flag and the loop goes on.
            foreach(var x in list)
            {
                if(x.Name==lg.Name && x.Password==lg.Password && x.Type.Equals("Admin"))
                {
                    Session["name"] = "Admin";
                    return Redirect("~/Admin/AddMobile");
                }
                else if(x.Name == lg.Name && x.Password == lg.Password)
                {
                    result = true;
                }
            }
            if(result)
            {
                // checkSession and the page labels later read this stored name as the signed-in
                // state.
                Session["username"] = lg.Name;
                ViewBag.p = "Login |";
                return Redirect("~/User/Index");
            }
            return Redirect("~/User/newLogin");
        }
        public JsonResult checkSession()
        {
            string a = Session["username"] != null ? Session["username"].ToString() : null;
            // A missing session value and the "ppp" placeholder both count as signed out.
            if (a != null && a != "ppp")
                return Json(true, JsonRequestBehavior.AllowGet);
            else
                return Json(false, JsonRequestBehavior.AllowGet);
        }
        public ActionResult logOut()
        {
            return View();
            
        }

        public ActionResult forgotPassword()
        {
            string email = Request["email"];
            Database1Entities2 d = new Database1Entities2();
            // The first login with that email gets its password replaced by the submitted pwd
            // value; an unknown email changes nothing and redirects to newLogin.
            Login obj = d.Logins.Where(x => x.Email.Equals(email)).FirstOrDefault();
            if (obj != null)
            {
                obj.Password = Request["pwd"];
                d.SaveChanges();
                return Redirect("~/Home/Index");
            }
            return Redirect("~/User/newLogin");
        }
        public ActionResult contactUs()
        {
            // Appending "" turns a missing session value into an empty string, so both null and
            // "ppp" get the Log-in label.
            string a = Session["username"] + "";
            if (a.Equals("ppp") || a.Equals(""))
                ViewBag.p = "Log-in |";
            else
                ViewBag.p = "Log-out |";
            return View();
        }
        public ActionResult newLogin()
        {
            // Puts the session into the signed-out state and drops the "Mobile" entry.
            Session["username"] = "ppp";
            Session["Mobile"] = null;
            ViewBag.p = "Login |";
            return View();
        }
        public ActionResult aboutUs()
        {
            string a = Session["username"] + "";
            if (a.Equals("ppp") || a.Equals(""))
                ViewBag.p = "Log-in |";
            else
                ViewBag.p = "Log-out |";
            return View();
        }
        public ActionResult Signup()
        {
            string a = Session["username"] + "";
            if (a.Equals("ppp") || a.Equals(""))
                ViewBag.p = "Log-in |";
            else
                ViewBag.p = "Log-out |";
            return View();
        }
        public ActionResult AddToCart(string u)
        {
            if (Session["username"] != null)
            {

                string name = Session["username"].ToString();
                if (name.Equals("ppp"))
                {
                    return Redirect("~/User/newLogin");
                }
                else if (Session["mobile"] == null)
                {
                    Session["mobile"] = u;
                    string[] arr = u.Split(',');
                    List<Mobile> l = new List<Mobile>();
                    Mobile m = new Mobile();
                    m.CompanyName = arr[0];
                    m.Model = arr[1];
                    m.Path = arr[2];
                    l.Add(m);
                    ViewBag.p = "Log-out |";
                    ViewBag.t = 1;
                    return View(l);
                }
                
                else
                {
                    string mobile = Session["mobile"].ToString();
                    List<Mobile> l = new List<Mobile>();
                    // Items are joined with '+', so "A,X,a.jpg" plus "B,Y,b.jpg" becomes
                    // "A,X,a.jpg+B,Y,b.jpg", and the loop rebuilds two Mobile objects from it.
                    mobile = mobile + "+" + u;
                    string[] list = mobile.Split('+');
                    for (int i = 0; i < list.Length; i++)
                    {
                        Mobile m = new Mobile();
                        string[] arr = list[i].Split(',');
                        m.CompanyName = arr[0];
                        m.Model = arr[1];
                        m.Path = arr[2];
                        l.Add(m);
                    }
                    ViewBag.p = "Log-out |";
                    ViewBag.t = l.Count;
                    // Storing the joined string lets the next call append to the whole cart.
                    Session["mobile"] = mobile;
                    return View(l);
                }
            }
            return Redirect("~/User/newLogin");
        }
        
    }
}
