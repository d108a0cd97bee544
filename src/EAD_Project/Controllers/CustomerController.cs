/*
 * Serves customer pages and two AJAX endpoints. searchAjax reads the "us" request value and
 * returns matching products as JSON through the injected Icustomer, and addCart builds a cart row
 * from request values and stores it the same way. The product listing view queries the
 * controller's own context directly instead.
 */
using EAD_project.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_project.Controllers
{
    public class CustomerController : Controller
    {
        //
        // GET: /Customer/
        Icustomer customer;
        Database2Entities4 db = new Database2Entities4();
        /// <summary>
        /// The dependency container supplies the Icustomer instance at construction.
        /// </summary>
        public CustomerController(Icustomer obj)

        {
            customer = obj;

        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult detail(string name)
        {
            ViewBag.n = name;

            return View();
        }

        public ActionResult detail1(string name)
        {
            ViewBag.n = name;

            return View();
        }

        [HttpPost]
        public ActionResult view(string name)
        {
            string type = Request["type"];
            ViewBag.t = type;


            return View(db.products.ToList());
        }

        public JsonResult searchAjax()
        {
            string name = Request["us"];

           
          List<product> plist = customer.searchAjax(name);
           return Json(plist, JsonRequestBehavior.AllowGet);
        }

        public JsonResult addCart()
        {
            cart obj = new cart();
            obj.uName = Request["n"];
            obj.product = Request["pn"];
            // Int32.Parse throws if "p" is missing or not an integer, so no cart row is saved
            // then; quantity always starts at 1.
            obj.price = Int32.Parse(Request["p"]);
            obj.quantity = 1;
            customer.addCart(obj);
            return Json(obj.product, JsonRequestBehavior.AllowGet);

        }

    }
}
