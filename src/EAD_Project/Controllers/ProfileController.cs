/*
 * Shows one doctor's profile, looking the row up by primary key with Find; an unknown id passes
 * null to the view.
 */
using EAD_Project.Model;
using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class ProfileController : Controller
    {
        Database_projectEntities13 db = new Database_projectEntities13();
        // GET: Profile
        public ActionResult Index(int id)
        {
            Doctor d = db.Doctors.Find(id);
            return View(d);
        }
    }
}
