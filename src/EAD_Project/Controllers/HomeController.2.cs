using System;
using System.Web;
using System.Web.Mvc;

namespace Ead_Project.Controllers
{
    public class HomeController : Controller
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
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Contact(String Name, String Email, String Password, String TextArea)
        {
            return View();
        }
    }
}
