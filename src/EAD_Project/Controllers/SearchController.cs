/*
 * Searches doctors for the public search page: the category chooses which column is matched
 * against the search prefix, and any other category returns every doctor.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Model;

namespace EAD_Project.Controllers
{
    public class SearchController : Controller
    {
        Database_projectEntities13 db=new Database_projectEntities13();
        // GET: Search
        public ActionResult Index(string catergory, String search)
        {
            // Example: category area with search text Is lists doctors whose City starts with Is;
            // speciality and name match Specialty and Name the same way.
            if (catergory == "area")
            {
                return View(db.Doctors.Where(x => x.City.StartsWith(search)).ToList());
            }
            if(catergory=="speciality")
            {
                return View(db.Doctors.Where(x => x.Specialty.StartsWith(search)).ToList());
            }
            if (catergory == "name")
            {
                return View(db.Doctors.Where(x => x.Name.StartsWith(search)).ToList());
            }
            return View(db.Doctors.ToList());
           
        }
      
    }
}
