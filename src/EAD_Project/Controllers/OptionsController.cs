/*
 * Renders the options page that login, add, edit and delete redirect to.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class OptionsController : Controller
    {
        // GET: Options
        public ActionResult Index()
        {
            return View();
        }
    }
}
