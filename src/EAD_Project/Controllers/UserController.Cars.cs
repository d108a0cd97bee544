/*
 * Customer-facing pages and JSON endpoints for listing and searching cars, booking and cancelling
 * cars, sending messages and reading the current special offer. Pages open only when
 * Session["uid"], the user Id stored at login, is above 0; Home/Index sets it back to 0. DeleteCar
 * is instead guarded by the admin flag. All data access goes through the IuserInterface in the
 * udal field.
 */
using Ead_Project.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class UserController : Controller
    {      
        IuserInterface udal;
        // GET: user

        public JsonResult GetAll() {
            // Returns the whole cars table with no session check.
            List<car> car = udal.getAllCar();

            return Json(car, JsonRequestBehavior.AllowGet);
        }

        public ActionResult SearchCar()
        {

            // The session holds an int: 0 after Home/Index, or the user's Id after login, so only
            // a logged-in user sees the page.
            int id = (int)Session["uid"];
            if (id > 0)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        /// <summary>
        /// Only the admin may delete; anyone else gets false, and otherwise the car whose Id is in
        /// "cid" is removed.
        /// </summary>
        public JsonResult DeleteCar()

        {
            if (!Equals(Session["aid"], 1))
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            int cid = int.Parse(Request["cid"]);
            udal.deleteCar(cid);
            return Json(true, JsonRequestBehavior.AllowGet);
    }

        public ActionResult SearchACar()
        {
            // Matches the car's model text exactly against the "model" request value.
            string modelName = Request["model"];
            List<car> cars = udal.getCar(modelName);

            return Json(cars, JsonRequestBehavior.AllowGet);
        }

        public ActionResult GetACar()
        {
            int cid = int.Parse(Request["cid"]);
            var car = udal.getACar(cid);

            return Json(car, JsonRequestBehavior.AllowGet);
        }

        public JsonResult getModel()
        {
            int uid = Int32.Parse(Request["u"]);
            List<model> models = udal.getModel(uid);
            return Json(models, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Returns one car per booking the current user holds, so a car booked twice appears twice.
        /// </summary>
        public JsonResult getBookings()
        {
            int uid = (int)Session["uid"];
            List<car> cars = udal.getBookings(uid);  
            return Json(cars, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Removes one booking of car "cid" for the current user and lowers their booking counter;
        /// it answers true whenever no exception occurs.
        /// </summary>
        public JsonResult CancelBookCar() {
            int uid = (int)Session["uid"];
            int cid = int.Parse(Request["cid"]);
            udal.CancelBooking(uid, cid);

            return Json(true, JsonRequestBehavior.AllowGet);
        }
      
        public JsonResult BookCar()
        {
            int cid = int.Parse(Request["cid"]);
            int uid = (int)Session["uid"];
            // saveBooking returns false once the user already holds two bookings, and that result
            // is passed straight to the caller.
            bool flag =  udal.saveBooking(cid, uid);

            return Json(flag,JsonRequestBehavior.AllowGet);
        }

        public ActionResult BookingDetails()
        {
            int id = (int)Session["uid"];
            if (id > 0)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        public ActionResult Contact()
        {
            int id = (int)Session["uid"];
            if (id > 0)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        public ActionResult specialOffer()
        {
            int id = (int)Session["uid"];
            if (id > 0)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }
        public ActionResult CancelBooking()
        {
            int id = (int)Session["uid"];
            if (id > 0)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        public JsonResult SendMsg() {
            int id = (int)Session["uid"];
            string message = Request["u"];
            // The message is stored with the sender's user Id taken from the session.
            udal.saveMsg(id, message);
            return Json(true, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetOffer() {
           // Returns the offer with the highest Id, or null when no offer exists.
           specialOffer s = udal.getOffer();
            return Json(s, JsonRequestBehavior.AllowGet);
        }
    }
}
