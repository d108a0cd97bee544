/*
 * Edits and soft-deletes an existing doctor chosen by id. Index loads the doctor, its areas and
 * its diseases for the form. update overwrites those rows and the doctor's basic fields from
 * numbered form fields, optionally swaps the photo and logs an update. delete marks the doctor and
 * everything linked to it inactive and logs a delete. Each write action commits all of its
 * changes, together with the log row, in a single SaveChanges, and the sync API reports these log
 * rows.
 */
using EAD_Project.Model;
using EAD_Project.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class EditController : Controller
    {
        Database_projectEntities13 db = new Database_projectEntities13();
        // GET: Edit
        public ActionResult Index(int id )
        {
            // The view model is an untyped list holding three lists in this order: matching
            // doctors, their areas, their diseases.
            var m = new List<Object>();
            m.Add( db.Doctors.Where(x => x.Doctor_id == id).ToList());
            m.Add(db.Areas.Where(x => x.Doctor_id == id).ToList());
            m.Add(db.Diseases.Where(x => x.Doctor_id == id).ToList());
            return View(m);

        }
        [HttpPost]
        public ActionResult update(int id)
        {

            // Areas are matched to form fields by position: the area at index 0 takes area1,
            // days1, fees1 and so on, in query order; existing areas are only updated here, never
            // added or removed.
            List<Area> areas = db.Areas.Where(x => x.Doctor_id == id).ToList();
            int i = 0;
  
            for ( i = 0; i < areas.Count; i++)
            {
                areas[i].Name = Request.Form["area" + (i+1)];
                areas[i].days = Request.Form["days" + (i + 1)];
                areas[i].Fees = Request.Form["fees" + (i + 1)];
                // Coordinates go through float.Parse, so a missing or non-numeric value throws and
                // nothing is saved.
                areas[i].logitude = float.Parse(Request["longitude" + (i + 1)]);
                areas[i].latitude = float.Parse(Request["latitude" + (i + 1)]);
                areas[i].Start_time = Request.Form["start_time" + (i + 1)];
                areas[i].End_time = Request.Form["end_time" + (i + 1)];
            }

            List<Disease> diseases = db.Diseases.Where(x => x.Doctor_id == id).ToList();



            // Diseases use the same 1-based numbering with fields name1, name2 and so on, separate
            // from the doctor's unnumbered name field.
            for (i = 0; i < diseases.Count; i++)
            {
                

                diseases[i].Disease_name = Request.Form["name" + (i + 1)];

            }


            Doctor d = db.Doctors.Find(id);
            string name = Request["name"];

            string phone = Request["phone"];
            string city = Request["city"];
            string experience = Request["experience"];
            string specialization = Request["specialization"];
          

            d.City = city;
            d.Phone_num = phone;
            d.Name = name;
            d.Experience = experience;
            d.Specialty = specialization;
            // The log row below reuses this update time, so any client time older than this edit
            // sees it as a change.
            d.Last_update_at = App_Utils.getCurrentUtcTime();

            for (i = 0; i < Request.Files.Count; i++)
            {
                System.Web.HttpPostedFileBase file = Request.Files[i]; //Uploaded file
                if (file.FileName == "")
                    break;
                string fileName = System.IO.Path.GetFileName(file.FileName);
                if (fileName == "")
                    break;
                // A non-image upload returns to the edit form before SaveChanges, so every field
                // change made above is dropped with the context.
                if (!App_Utils.isImage(fileName))
                    return RedirectToAction("Index", new { id });
                file.SaveAs(Server.MapPath("~\\images\\" + fileName));
                file.SaveAs(System.IO.Path.Combine(@"EAD_Project\images\", fileName));
                d.image = fileName;
            }

            Logging logging = new Logging();
            logging.Operation_code = AppConstants.operationUpdate;
            logging.Table_name = AppConstants.tableNameDoctor;
            logging.Updated_at = d.Last_update_at;
            logging.Affected_id = d.Doctor_id;
            db.Loggings.Add(logging);
            // One save commits the area, disease and doctor edits together with the log row.
            db.SaveChanges();



            return RedirectToAction("index", "Options");
        }


        /// <summary>
        /// Soft delete: rows stay in the database with Is_active set to the NO flag, and the logged
        /// delete makes the sync API list this id among deleted doctors.
        /// </summary>
        public ActionResult delete(int id)
        {
            List <Disease> d=db.Diseases.Where(x => x.Doctor_id == id).ToList();
            List <Area> a = db.Areas.Where(x => x.Doctor_id == id).ToList();
            List <Review> r = db.Reviews.Where(x => x.Doctor_id == id).ToList();
            List<Rating> ra = db.Ratings.Where(x => x.Doctor_id == id).ToList();
            string activeFlag = AppConstants.NO;
            foreach (Area ares in a)
            {
                ares.Is_active = activeFlag;
            }
            foreach(Disease ds in d)
            {
                ds.Is_active = activeFlag;
            }
            foreach (Review rs in r)
            {
                rs.Is_active = activeFlag;
            }
            foreach (Rating rt in ra)
            {
                rt.Is_active = activeFlag;
            }
            Doctor doc = db.Doctors.Find(id);
            Logging logging = new Logging();
            logging.Operation_code = AppConstants.operationDelete;
            logging.Table_name = AppConstants.tableNameDoctor;
            // The log entry gets the current time; the doctor's own Last_update_at is left
            // unchanged.
            logging.Updated_at = App_Utils.getCurrentUtcTime();
            logging.Affected_id = doc.Doctor_id;
            db.Loggings.Add(logging);
            doc.Is_active = activeFlag;
            db.SaveChanges();


            return RedirectToAction("index", "Options");
        }

        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
