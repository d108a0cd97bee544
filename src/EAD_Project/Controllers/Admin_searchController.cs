/*
 * Lists the doctors whose name starts with the search text for the admin search page, and passes
 * the fully loaded list to the view.
 */
using EAD_Project.Model;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class Admin_searchController : Controller
    {
        Database_projectEntities13 db = new Database_projectEntities13();
        // GET: Admin_search
        public ActionResult Index(String search)
        {

            return View(db.Doctors.Where(x => x.Name.StartsWith(search)).ToList());
        }
    }
}
