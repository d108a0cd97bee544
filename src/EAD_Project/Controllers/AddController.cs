/*
 * Creates a doctor from the posted admin form, together with up to three practice areas, up to
 * three diseases, an optional photo and an insert entry in the change log. The GET action only
 * shows the form. The POST action builds every entity first, stages them in one context and saves
 * twice. The first save makes the database assign the doctor's id, and the second writes that id
 * into every staged area and disease and stores the log row. The sync API later reads that log row
 * to report the new doctor.
 */
using EAD_Project.Model;
using EAD_Project.Utils;
using System;
using System.Web;
using System.Web.Mvc;
using Area = EAD_Project.Model.Area;

namespace EAD_Project.Controllers
{
    public class AddController : Controller
    {
        /// <summary>
        /// One context per controller instance, shared by both actions and released in Dispose.
        /// </summary>
        Database_projectEntities13 db = new Database_projectEntities13();
        // GET: Add
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult add()
        {
            // The time is read once and reused, so the doctor, its areas, its diseases and the log
            // row all carry the same creation and update time.
            DateTime creationTime = App_Utils.getCurrentUtcTime();
            string activeFlag = AppConstants.YES;
            Doctor d = new Doctor();
            d.Name = Request["name"];
            d.Phone_num = Request["phone_num"];
            d.Specialty = Request["specialization"];
            d.Education = Request["education"];
            d.City = Request["city"];
            d.Experience = Request["experience"];
            d.Gender = Request["category"];
            d.Created_at = creationTime;
            d.Last_update_at = creationTime;
            d.Is_active = activeFlag;
            Area a = new Area();
            // The doctor has not been saved yet, so this copies the unsaved default id; the real
            // id is written after the first SaveChanges below.
            a.Doctor_id = d.Doctor_id;
            a.Name = Request["area1"];
            a.Fees = Request["fees1"];
            a.days = Request["days1"];
            // float.Parse throws on an empty or non-numeric coordinate, so the request fails
            // before anything is stored.
            a.logitude =float.Parse(Request["longitude"]) ;
            a.latitude = float.Parse(Request["latitude"]);
            a.Start_time = Request["start_time1"];
            a.End_time = Request["end_time1"];
            a.Last_update_at = creationTime;
            a.Created_at = creationTime;
            a.Is_active = activeFlag;
            // Second and third locations are optional: an empty name field skips the whole block,
            // including its coordinate parsing.
            if (Request["area2"] != "")
            {
                Area a1 = new Area();
                a1.Name = Request["area2"];
                a1.Fees = Request["fees2"];
                a1.days = Request["days2"];
                a1.logitude = float.Parse(Request["longitude2"]);
                a1.latitude = float.Parse(Request["latitude2"]);
                a1.Start_time = Request["start_time2"];
                a1.End_time = Request["end_time2"];
                a1.Is_active = activeFlag;
                a1.Last_update_at = creationTime;
                a1.Created_at = creationTime;
                a1.Doctor_id =d.Doctor_id;
                db.Areas.Add(a1);
            }


            if (Request["area3"] != "")
            {
                Area a2 = new Area();
                a2.Name = Request["area3"];
                a2.Fees = Request["fees3"];
                a2.days = Request["days3"];
                a2.logitude = float.Parse(Request["longitude3"]);
                a2.latitude = float.Parse(Request["latitude3"]);
                a2.Start_time = Request["start_time3"];
                a2.End_time = Request["end_time3"];
                a2.Created_at = creationTime;
                a2.Last_update_at = creationTime;
                a2.Is_active = activeFlag;
                a2.Doctor_id = d.Doctor_id;
                db.Areas.Add(a2);
            }
            // The first disease, like the first area, is built here but added to the context only
            // in the valid branch below, while the optional second and third ones are added right
            // away.
            Disease ds = new Disease();
            ds.Disease_name = Request["diseases"];
            ds.Created_at = creationTime;
            ds.Last_update_at = creationTime;
            ds.Is_active = activeFlag;
            ds.Doctor_id = d.Doctor_id;
            if (Request["diseases2"] != "")
            {
                Disease ds2 = new Disease();
                ds2.Disease_name = Request["diseases2"];
                ds2.Last_update_at = creationTime;
                ds2.Created_at = creationTime;
                ds2.Is_active = activeFlag;
                ds2.Doctor_id = d.Doctor_id;
                db.Diseases.Add(ds2);
            }


            if (Request["diseases3"] != "")
            {
                Disease ds1 = new Disease();
                ds1.Disease_name = Request["diseases3"];
                ds1.Created_at = creationTime;
                ds1.Last_update_at = creationTime;
                ds1.Is_active = activeFlag;
                ds1.Doctor_id = d.Doctor_id;
                db.Diseases.Add(ds1);
            }


            // Each uploaded file is saved and its name recorded on the doctor, so with several
            // files the last one wins; the first empty file name stops the loop.
            for (int i = 0; i < Request.Files.Count; i++)
            {
                System.Web.HttpPostedFileBase file = Request.Files[i]; //Uploaded file
                if (file.FileName == "")
                    break;
            
                string fileName = System.IO.Path.GetFileName(file.FileName);
                if (fileName == "")
                    break;
                // A non-image ends the add here: redirecting before any SaveChanges means none of
                // the staged entities is stored.
                if (!App_Utils.isImage(fileName))
                    return RedirectToAction("index");

                // Server.MapPath turns the app-relative path into a physical path under the site's
                // images folder.
                file.SaveAs(Server.MapPath("~\\images\\" + fileName));

                file.SaveAs(System.IO.Path.Combine(@"EAD_Project\images\", fileName));
                d.image = fileName;
            }

          
            
            
            
            
            
            if (ModelState.IsValid)
           {
                db.Doctors.Add(d);
                db.Diseases.Add(ds);
                db.Areas.Add(a);
                // The first save inserts the doctor and lets the database generate Doctor_id,
                // which the staged areas and diseases need.
                db.SaveChanges();
                // Local holds the areas and diseases this context tracks, which in this action are
                // only the ones added above, so each one receives the new doctor's id; the second
                // SaveChanges stores these updates.
                foreach (Area x in db.Areas.Local) x.Doctor_id = d.Doctor_id;
                foreach (Disease x in db.Diseases.Local) x.Doctor_id = d.Doctor_id;
                // The insert log entry, stamped with the creation time, is what the sync API
                // compares against a client's time.
                Logging logging = new Logging();
                logging.Affected_id = d.Doctor_id;
                logging.Updated_at = d.Created_at;
                logging.Table_name = AppConstants.tableNameDoctor;
                logging.Operation_code = AppConstants.operationInsert;
                db.Loggings.Add(logging);
                db.SaveChanges();
                return RedirectToAction("index", "Options");
            }
            else
                return RedirectToAction("index");
        }

        /// <summary>
        /// Releases the context along with the controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
