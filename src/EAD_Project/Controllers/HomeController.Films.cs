/*
 * Renders the admin-side, about, movies and contact pages, each without a model; Login redirects
 * signed-in users to Movies.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class HomeController : Controller
    {

        public ActionResult AdminSide()
        {
            return View();
        }
        public ActionResult About()
        {
            return View();
        }
        public ActionResult Movies()
        {
            return View();
        }
        public ActionResult Contact(String Name, String Email, String Password, String TextArea)
        {
            return View();
        }
    }
}
