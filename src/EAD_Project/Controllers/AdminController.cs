/*
 * Handles the admin pages for adding, deleting and updating mobile records. Most actions first
 * read Session["name"] and send anyone whose value is not "Admin" to the login page. Saving goes
 * through the injected IMobile, while Delete, updateMobile, Update and Index1 work directly on the
 * dx context. Uploaded images are written under ~/images/, and the record keeps a relative path to
 * them. Dispose releases the contexts when the controller is done.
 */
namespace EAD_Project.Controllers
{
    using EAD_Project.Models;
    using System.Linq;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Entity;
    using System.Web;
    using System.Web.Mvc;
    using System.IO;
    using EAD_Project.Utils;
    
    public partial class AdminController : Controller
    {
        private Database1Entities2 dx = new Database1Entities2();

        public IMobile mobile;
        public AdminController(IMobile mobile, Ead_Project.Models.IUserRepository u, Ead_Project.Models.IadminInterface obj)
        {
            this.mobile = mobile;
            this.repo = u;
            adal = obj;
        }
        public ActionResult AddMobile()
        {
            // Appending an empty string turns a missing session value into "" instead of null, so
            // the Equals call cannot throw when nobody is logged in.
            string s = Session["name"] + "";
            if (s.Equals("Admin"))
            {
                return View();
            }
            else
            {
                return Redirect("~/User/newLogin");
            }


        }
        public ActionResult save(HttpPostedFileBase file, Mobile m)
        {
            if (!(Session["name"] + "").Equals("Admin"))
                return Redirect("~/User/newLogin");
            if (file != null && file.ContentLength > 0)
            {
                // GetFileName keeps only the last name segment and drops any client directory. The
                // image is saved on disk under that name, and the record stores the matching
                // relative path "../images/<name>".
                var fileName = Path.GetFileName(file.FileName);
                if (!App_Utils.isImage(fileName))
                    return Redirect("~/Admin/AddMobile");
                var path = Path.Combine(Server.MapPath("~/images/"), fileName);
                m.Path = "../images/" + fileName;
                file.SaveAs(path);


            }
            // Status is set to "new" whatever the form posted, so the record never appears in
            // MobileController.oldProduct, which lists only "old" records.
            m.Status = "new";
            mobile.save(m);

            return Redirect("~/Mobile/uploadMobile");
        }
        public ActionResult deleteMobile()
        {
            string s = Session["name"] + "";
            if (s.Equals("Admin"))
            {
                return View();
            }
            else
            {
                return Redirect("~/User/newLogin");
            }

        }
        public ActionResult Delete()
        {
            if (!(Session["name"] + "").Equals("Admin"))
                return Redirect("~/User/newLogin");
            var name = Request["n"];
            var model = Request["m"];
            // Request["n"] and Request["m"] supply the company name and model. Only the first
            // record matching both is removed, and when nothing matches the action just returns to
            // the same page.
            var mn = dx.Mobiles.Where(m => m.CompanyName.Equals(name) && m.Model.Equals(model)).FirstOrDefault();
            if (mn != null)
            {

                dx.Mobiles.Remove(mn);
                dx.SaveChanges();

                return Redirect("~/Admin/deleteMobile");
            }

            return Redirect("~/Admin/deleteMobile");


        }
        public ActionResult updateMobile()
        {

            var name = Request["n"];
            var model = Request["m"];
            var mn = dx.Mobiles.Where(m => m.CompanyName.Equals(name) && m.Model.Equals(model)).FirstOrDefault();
            if (mn == null)
            {
                return HttpNotFound();
            }
            return View(mn);

        }
        public ActionResult up()
        {
            string s = Session["name"] + "";
            if (s.Equals("Admin"))
            {
                return View();
            }
            else
            {
                return Redirect("~/User/newLogin");
            }
        }
        public ActionResult Update(HttpPostedFileBase file, Mobile p)
        {
            if (!(Session["name"] + "").Equals("Admin"))
                return Redirect("~/User/newLogin");
            if (file != null && file.ContentLength > 0)
            {
                var fileName = Path.GetFileName(file.FileName);
                if (!App_Utils.isImage(fileName))
                    return Redirect("~/Admin/up");
                var path = Path.Combine(Server.MapPath("~/images/"), fileName);
                p.Path = "../images/" + fileName;
                file.SaveAs(path);



            }
            p.Status = "new";
            var name = p.CompanyName;
            var model = p.Model;
            // The row is matched on the posted company name and model, so those two fields
            // identify the record and are not changed here. The old row is removed and the posted
            // object is added in one SaveChanges. Without an uploaded file, p.Path keeps whatever
            // value was posted.
            var x = dx.Mobiles.Where(m => m.CompanyName.Equals(name) && m.Model.Equals(model)).FirstOrDefault();
            if (x == null)
            {
                return HttpNotFound();
            }
            dx.Mobiles.Remove(x);
            dx.Mobiles.Add(p);

            dx.SaveChanges();
            return Redirect("~/Admin/AddMobile");
        }
        public ActionResult Index1()
        {
            string s = Session["name"] + "";
            if (s.Equals("Admin"))
            {
                // An admin who opens this page has the session name reset to a single space, so
                // later admin checks fail until the next login.
                Session["name"] = " ";
            }
            List<Mobile> list = dx.Mobiles.ToList();
            if (list.Count > 0)
            {
                // Pads the list to a multiple of four by repeating the first mobile. For example,
                // 6 items gain two copies and become 8, and ViewBag.t receives 8.
                while (list.Count % 4 != 0)
                {
                    list.Add(list.First());

                }
            }
            ViewBag.t = list.Count;
            ViewBag.p = "Login |";
            return View(list);



        }


        protected override void Dispose(bool disposing)
        {
            dx.Dispose();
            ctx.Dispose();
            db.Dispose();
            base.Dispose(disposing);
        }
    }

}
