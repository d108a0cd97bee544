/*
 * Handles admin login: Index passes every admin row to the view, and loginaprove checks the posted
 * credentials against the admin chosen by id.
 */
using EAD_Project.Model;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class LoginController : Controller
    {
        Database_projectEntities13 db = new Database_projectEntities13();
        // GET: Login
        public ActionResult Index()
        {
            return View(db.Admins.ToList());
        }
        [HttpPost]
        public ActionResult loginaprove( int id)
        {
            Admin a = db.Admins.Find(id);
          

            string pass = Request["password"];
            string email = Request["email"];

            // A missing admin fails the check instead of throwing, and empty email or password
            // values are rejected even if the stored ones are empty.
            if (a != null && email == a.Username && email!="" && pass == a.Password && pass!="")
            {
                return RedirectToAction("Index", "Options");
            }
            else
            {
                return RedirectToAction("Index");
            }

        }
    }
}
