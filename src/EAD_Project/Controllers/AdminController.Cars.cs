/*
 * Admin-only pages and JSON endpoints for adding and updating cars, uploading banner images,
 * posting special offers and listing bookings, users and messages. Most actions first check that
 * Session["aid"] equals 1, which HomeController.verify sets after a successful "admin" login.
 * Failing pages redirect to Home/Index and failing JSON actions return false. Data work goes
 * through the adal field's IadminInterface methods, while ViewSuggestion and SaveUpdate also use
 * the controller's own Database1Entities context. Uploaded images are written under ~/images/
 * using only the uploaded file name.
 */
using Ead_Project.Models;
using EAD_Project.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class AdminController : Controller
    {
        IadminInterface adal;
        Database1Entities db = new  Database1Entities();
        // GET: admin
        public ActionResult Index()
        {


            // The session value is a boxed int, so Equals(1) is true only for the int 1; the 0
            // that Home/Index stores sends the visitor back to the home page.
            if (Session["aid"].Equals(1))
            {
                return View();
            }
            
            return RedirectToAction("Index","Home");
           
        }

        public ActionResult AddCar()
        {

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index","Home");
        }
        [HttpPost]
        public ActionResult addCar(car c)
        {
            // The static Equals form compares the two values without calling a method on the
            // session entry, so a missing entry simply counts as not admin.
            if (!Equals(Session["aid"], 1))
            {
                return RedirectToAction("Index", "Home");
            }
            // The first uploaded file in the form is used, and GetFileName keeps only the name
            // part, e.g. a posted "C:\pics\a.jpg" becomes "a.jpg".
            var img = Request.Files[0];
            c.image = System.IO.Path.GetFileName(img.FileName);
            // An empty name means no file was chosen, so the car gets the default image "pic1.jpg"
            // instead of an upload.
            if (c.image != "")
            {
                // A rejected name returns to the AddCar form before anything is saved, so neither
                // the file nor the car is stored.
                if (!App_Utils.isImage(c.image))
                    return RedirectToAction("AddCar");
                // specifying where you wanna save that image
                string path = System.IO.Path.Combine(
                                       Server.MapPath("~/images/"), c.image);
                img.SaveAs(path); // saving
            }
            else
            {
                c.image = "pic1.jpg";
            }
          
            // Only the file name is stored on the car; the image itself sits in ~/images/.
            adal.saveCar(c);

            return RedirectToAction("AddCar");

        }

        /// <summary>
        /// Parses the "u" request value as a make Id and returns that make's models as JSON; a
        /// non-numeric value makes Int32.Parse throw FormatException.
        /// </summary>
        public JsonResult getModel()
        {            
            int uid =Int32.Parse( Request["u"]);            
            List<model> models = adal.getModel(uid);            
            return Json(models, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult banner () {
            if (!Equals(Session["aid"], 1))
            {
                return RedirectToAction("Index", "Home");
            }
            // Follows the same upload steps as addCar, but nothing is written to the database and
            // an empty file name just returns to AddBanner.
            HttpPostedFileBase postedFile = Request.Files[0];
            string fileName = System.IO.Path.GetFileName(postedFile.FileName);
            if (fileName != "")
            {
                if (!App_Utils.isImage(fileName))
                    return RedirectToAction("AddBanner");
                string path = System.IO.Path.Combine(Server.MapPath("~/images/"), fileName);
                postedFile.SaveAs(path);
            }
         
            

            return RedirectToAction("AddBanner");
        }


        public ActionResult AddBanner()
        {

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index", "Home");
        }

        public ActionResult AddSpecialOffer()
        {

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index","Home");
        }

        /// <summary>
        /// Only renders the page; the deletion itself is done by UserController.DeleteCar, which
        /// checks the same admin flag.
        /// </summary>
        public ActionResult DeleteCar()
        {
          

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index", "Home");
        }

        public ActionResult UpdateCar()
        {

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index", "Home");
        }
        public ActionResult ViewBooking()
        {

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index", "Home");
        }

        public ActionResult ViewKeyCustomers()
        {

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index", "Home");
        }
        public ActionResult ViewMonthly()
        {

            if (Session["aid"].Equals(1))
            {
                return View();
            }

            return RedirectToAction("Index", "Home");
        }

        public ActionResult ViewSuggestion() {
            if (!Equals(Session["aid"], 1))
            {
                return RedirectToAction("Index", "Home");
            }
            // Reads every message row straight from the controller's own context rather than
            // through adal.
            List<message> messages = db.messages.ToList();

            return View(messages);
        }

        /// <summary>
        /// The "u" text becomes a new specialOffer row, and UserController.GetOffer returns the row
        /// with the highest Id, so each save becomes the offer users see.
        /// </summary>
        public JsonResult saveOffer() {
            if (!Equals(Session["aid"], 1))
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            string msg = Request["u"];
            adal.saveOffer(msg);

            return Json(true,JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Callers receive either a list of bookings or the value false, so client code must handle
        /// both shapes.
        /// </summary>
        public JsonResult getBookings() {
            if (!Equals(Session["aid"], 1))
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            List<booking> b = adal.getBookings();
            return Json(b, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Unlike the other admin data actions, this has no session check; adal.getCars uses First,
        /// so an unknown Id throws.
        /// </summary>
        public JsonResult getCars() {
            int cid = Int32.Parse(Request["u"]);
            var car = adal.getCars(cid);
            return Json(car, JsonRequestBehavior.AllowGet);
        }

        public JsonResult getUsers() {
            if (!Equals(Session["aid"], 1))
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            int uid = Int32.Parse(Request["u"]);
            var users = adal.getUsers(uid);
            return Json(users, JsonRequestBehavior.AllowGet);
        }

        public JsonResult getAllUsers() {
            if (!Equals(Session["aid"], 1))
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            List<user> users = adal.getAllUsers();
            return Json(users, JsonRequestBehavior.AllowGet);
            
        }

        /// <summary>
        /// Loads the car by the posted "id" and overwrites only the fields whose form values are
        /// non-empty, e.g. posting id=3 and price=5000 with blank make, model, year and power
        /// changes only the price.
        /// </summary>
        [HttpPost]
        public JsonResult SaveUpdate() {
            if (!Equals(Session["aid"], 1))
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            int id = Int32.Parse(Request["id"]);
            var car = adal.getCars(id);
            if (!string.IsNullOrEmpty(Request["make"])) {
                car.make = Request["make"];
            }
            if (!string.IsNullOrEmpty(Request["model"]))
            {
                car.model = Request["model"];
            }
            if (!string.IsNullOrEmpty(Request["year"]))
            {
                car.year = Request["year"];
            }
            if (!string.IsNullOrEmpty(Request["power"]))
            {
                car.power = Request["power"];
            }
            if (!string.IsNullOrEmpty(Request["price"]))
            {
                car.price = Request["price"];
            }


            adal.updateCar(car);
            db.SaveChanges();
            return Json(true, JsonRequestBehavior.AllowGet);
        }
    }

}
