/*
 * Serves the home pages. Login loads every stored question into ViewBag.list, and opquest loads
 * only the questions whose Username equals the fixed name "demo_user". CheckUserName always
 * answers JSON true whatever is sent. The remaining actions only render their views.
 */
using Ead_project.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class HomeController : Controller
    {
        public ViewResult Login()
        {
            var entities = new Database1Entities4();

            List<Question> list = entities.Questions.ToList();

            ViewBag.list = list;

            return View();
        }


        public JsonResult CheckUserName()
        {
            // Unlike UserController.checking_user, nothing is looked up here.
            return Json(true, JsonRequestBehavior.AllowGet);
        }
        public ViewResult quesans()
        {
            return View();

        }
        public ViewResult opquest()
        {
            string name = "demo_user";
            var entities = new Database1Entities4();

            List<Question> list = entities.Questions.Where(x => x.Username.Equals(name)).ToList();

            ViewBag.list = list;



            return View();

        }
        public ViewResult Noti()
        {

            return View();
        }
        public ViewResult profile()
        {

            return View();
        }
    }
}
