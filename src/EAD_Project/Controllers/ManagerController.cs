/*
 * Handles manager product maintenance. add and update save each uploaded image under ~/Files and
 * pass the product data to the injected IManager, while changeproduct and remove load one product
 * by name through the repository for display. Each successful write renders the "manager1" view.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_project.Models;
using EAD_Project.Utils;
namespace EAD_project.Controllers
{
    public class ManagerController : Controller
    {
        // GET: Manager
        IManager manager;
        Database2Entities4 db = new Database2Entities4();
        public ManagerController(IManager manager)
        {
            this.manager = manager;
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Addproduct()
        {
            return View();

        }
        public ActionResult Addproduct1()
        {
            return View();

        }


        [HttpPost]

        public ActionResult add(product obj)
        {
            // Uploaded files are checked and saved one at a time. With several files, obj.image
            // ends up holding the last file's name. A rejected name redirects before the product
            // is stored, but files earlier in the loop are already on disk.
            for (int i = 0; i < Request.Files.Count; i++)
            {


                var file = Request.Files[i];
                // Path.GetFileName keeps only the last segment of the client's file name, so
                // "C:\pics\a.png" gives "a.png".
                string fileName = Path.GetFileName(file.FileName);
                if (!App_Utils.isImage(fileName))
                    return RedirectToAction("Addproduct1");
                file.SaveAs(Server.MapPath("~\\Files\\" + fileName));
                obj.image = fileName;


            }

            manager.addProduct(obj);
            return View("manager1");
        }
        public ActionResult changeproduct(string name)
        {
            product p = manager.getObject(name);
            return View(p);
        }
        [HttpPost]
        public ActionResult update(string name)
        {   
            // With no uploaded file, image stays the empty string and is passed to manager.update
            // as it is.
            string image="";
            string brand = Request["brand"];
            // price and quantity are parsed before any file is handled, so a non-integer value
            // throws and nothing is saved.
            int price = Int32.Parse(Request["price"]);
            int quantity = Int32.Parse(Request["quantity"]);
            for (int i = 0; i < Request.Files.Count; i++)
            {


                var file = Request.Files[i];
                string fileName = Path.GetFileName(file.FileName);
                if (!App_Utils.isImage(fileName))
                    return RedirectToAction("changeproduct", new { name });
                file.SaveAs(Server.MapPath("~\\Files\\" + fileName));
                  image = fileName;
                

            }
            manager.update(name, brand, price, quantity,image);

            return View("manager1");
        }
        public ActionResult view()
        {
            return View(db.products.ToList());
        }

        public ActionResult remove(string name)
        {
            product p = manager.getObject(name);

            return View(p);
        }

        [HttpPost]
        public ActionResult delete(string name)
        {
            manager.delete(name);
            return View("manager1");
        }
    }




}
