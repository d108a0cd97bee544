/*
 * Serves the student pages and handles enrollment changes. Registration saves go through the
 * injected IStudentRepository. Leaving or joining a class works directly on a new MyClassEntities
 * context per request: joining answers with JSON true or false, and leaving redirects back to the
 * profile page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;
namespace EAD_Project.Controllers
{
    public class StudentController : Controller
    {

        private IStudentRepository studentRepository;
        public StudentController(IStudentRepository sr)
        {
            // The save action depends on this repository, so the controller needs a resolver that
            // can supply an IStudentRepository.
            studentRepository = sr;

        }

        public ActionResult StudentRegistrationForm()
        {
            return View();
        }


        [HttpGet]

        public ActionResult StudentHome(string stuId)
        {
            // Passes the query value to the view through ViewBag.x; nothing is looked up here.
            ViewBag.x = stuId;

            return View();
        }

        public ActionResult StudentProfile()
        {
            return View();
        }


        public ActionResult StudentSave(Student stu)
        {
            
            int k = studentRepository.StudentSave(stu);

            
            // k is 1 when the repository saved the student and 0 when saving threw; the form view
            // reads it to show the result.
            ViewBag.success = k;

            return View("StudentRegistrationForm");

        }

        [HttpGet]

        public ActionResult leaveClass()
        {

            MyClassEntities db = new MyClassEntities();
            string cId = Request["classID"];
            string sId = Request["stuName"];

            // First throws when no enrollment pairs this class and student, so the request ends
            // before anything is removed.
            Models.StuClass st = db.StuClasses.First(x => x.ClassID == cId && x.StuID == sId);
            db.StuClasses.Remove(st);
            db.SaveChanges();

            // The stuName value doubles as the student ID in the profile link.
            return Redirect("/Student/StudentProfile/?id=" + Request["stuName"]);
          
        }

        [HttpGet]

        public JsonResult addClass()
        {
            MyClassEntities db = new MyClassEntities();

            Models.StuClass stuClass = new Models.StuClass();


            // Any exception while adding or saving is reported as false instead of being raised.
            bool isSuccessFul = false;
            try
            {
                stuClass.StuID = Request["stuId"];
                stuClass.ClassID = Request["classId"];
                db.StuClasses.Add(stuClass);
                db.SaveChanges();
                isSuccessFul = true;
            }
            catch
            {
                isSuccessFul = false;
            }

            return Json(isSuccessFul, JsonRequestBehavior.AllowGet);
        }


    }
}
