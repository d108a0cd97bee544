/*
 * Renders the contact page's default view; it needs no data.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class ContactController : Controller
    {
       
        // GET: Contact
        public ActionResult Index()
        {
            return View();
        }
    }
}
