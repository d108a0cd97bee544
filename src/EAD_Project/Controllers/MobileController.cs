/*
 * Serves the public mobile catalogue: details, searches by brand, price and camera, lists of old
 * and new products, and the upload form with its save action. The searches and oldProduct open
 * their own Database1Entities2 context, while newProduct and save go through the injected IMobile.
 * Each list action pads its results to a multiple of four and puts the padded count in ViewBag.t
 * for the view.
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

    public class MobileController : Controller
    {
        public IMobile mobile;
        public MobileController(IMobile mobile)
        {
            this.mobile = mobile;
        }



        public ActionResult Details(string u)
        {
            Database1Entities2 db = new Database1Entities2();
            // Looks up by model only. When nothing matches, mo is null and the view receives a
            // null model.
            var mo = db.Mobiles.Where(x => x.Model.Equals(u)).FirstOrDefault();
            return View(mo);
        }

        public ActionResult SearchByBrands(string u)
        {

            Database1Entities2 db = new Database1Entities2();
            List<Mobile> list = db.Mobiles.Where(x => x.CompanyName == u).ToList();
            if (list.Count > 0)
            {
                while (list.Count % 4 != 0)
                {
                    list.Add(list.First());

                }
            }
            ViewBag.t = list.Count;

            return View(list);
        }
        public ActionResult SearchByPrice(string u)
        {
            // u must hold two integers separated by a comma, such as "10000,20000". Both bounds
            // are exclusive, so prices of exactly 10000 or 20000 are left out.
            string[] a = u.Split(',');
            int x = int.Parse(a[0]);
            int y = int.Parse(a[1]);
            Database1Entities2 db = new Database1Entities2();
            List<Mobile> list = db.Mobiles.Where(i => i.Price > x && i.Price < y).ToList();
            if (list.Count > 0)
            {
                while (list.Count % 4 != 0)
                {
                    list.Add(list.First());

                }
            }
            ViewBag.t = list.Count;
            return View(list);
        }
        public ActionResult SearchByCamera(string u)
        {
            // Camera must equal the parsed number exactly, and text that is not an integer makes
            // int.Parse throw.
            int q = int.Parse(u);
            Database1Entities2 db = new Database1Entities2();
            var list = db.Mobiles.Where(x => x.Camera == q).ToList();
            if (list.Count > 0)
            {
                while (list.Count % 4 != 0)
                {
                    list.Add(list.First());

                }
            }
            ViewBag.t = list.Count;
            return View(list);
        }
        public ActionResult uploadMobile()
        {
            return View();
        }
        public ActionResult oldProduct()
        {
            Database1Entities2 db = new Database1Entities2();
            var list = db.Mobiles.Where(x => x.Status == "old").ToList();


            // With no old records, the view gets an empty list and a count of 0. Otherwise 5
            // records, for example, gain three copies of the first to reach 8.
            if (list.Count == 0)
            {
                ViewBag.t = 0;
                return View(list);
            }
            else
            {
                while (list.Count % 4 != 0)
                {
                    list.Add(list.First());

                }
                ViewBag.t = list.Count;

                return View(list);
            }


        }
        public ActionResult newProduct()
        {
            List<Mobile> users = mobile.newProduct();
            if (users.Count > 0)
            {
                while (users.Count % 4 != 0)
                {
                    users.Add(users.First());

                }
            }
            ViewBag.t = users.Count;
            return View(users);
        }
        /// <summary>
        /// Accepts only POST requests that carry a valid anti-forgery token, then repeats the admin
        /// session check before storing the file and the record.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult save(HttpPostedFileBase file, Mobile m)
        {
            if (!(Session["name"] + "").Equals("Admin"))
                return Redirect("~/User/newLogin");
            if (file != null && file.ContentLength > 0)
            {
                var fileName = Path.GetFileName(file.FileName);
                if (!App_Utils.isImage(fileName))
                    return Redirect("~/Mobile/uploadMobile");
                var path = Path.Combine(Server.MapPath("~/images/"), fileName);
                m.Path = "../images/" + fileName;
                file.SaveAs(path);


            }
            m.Status = "new";
            mobile.save(m);

            return Redirect("~/Mobile/uploadMobile");
        }
    }
}
