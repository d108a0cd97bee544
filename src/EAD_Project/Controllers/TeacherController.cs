/*
 * Serves the teacher pages and the class data that the teacher home page fetches as JSON.
 * Registration, class creation, lecture upload and announcements go through the injected
 * ITeacherRepository, which returns either a status code or the URL to redirect to. Profile edits,
 * class deletion and the lecture and announcement feeds query a fresh MyClassEntities context
 * directly. Each state-changing action ends with a redirect back to the teacher's home or profile
 * page, built from IDs taken from the query string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;

namespace EAD_Project.Controllers
{
    public class TeacherController : Controller
    {

        private ITeacherRepository teacherRepository;
        public TeacherController(ITeacherRepository tr)
        {
            teacherRepository = tr;
        }

        public ActionResult TeacherRegistrationForm()
        {
            return View();
        }


        [HttpGet]

        public ActionResult TeacherHome()
        {
            string tchrId = Request["userName"];

            // setTeacherHome bundles the teacher with the classes whose TeacherId matches, and
            // throws if no teacher has this ID.
            return View(teacherRepository.setTeacherHome(tchrId));
        }
        [HttpGet]
        public JsonResult getLectures()
        {
            MyClassEntities connection = new MyClassEntities();
            string classId = Request["classId"];
            // Find returns null for an unknown classId, and reading Lectures on null then throws.
            List<Models.Lecture> lectures = connection.Classes.Find(classId).Lectures.ToList();
            List<Models.Lecture> spes_lec = new List<Models.Lecture>();
            foreach (var lec in lectures)
            {
                // Copies only Name and Path into new Lecture objects, so the JSON holds just those
                // fields rather than the loaded entities with their related objects.
                Models.Lecture temp = new Models.Lecture();
                temp.Name = lec.Name;
                temp.Path = lec.Path;
                spes_lec.Add(temp);
            }
            return Json(spes_lec, JsonRequestBehavior.AllowGet);
        }
        [HttpGet]
        public JsonResult getAnnouncments()
        {
            MyClassEntities connection = new MyClassEntities();
            string classId = Request["classId"];
            List<Models.Announcment> announcments = connection.Classes.Find(classId).Announcments.ToList();
            List<Models.Announcment> spes_an = new List<Models.Announcment>();
            foreach (var a in announcments)
            {
                // Same copy approach as the lectures feed: only the announcement text is sent.
                Models.Announcment temp = new Models.Announcment();
                temp.Announment = a.Announment;
                spes_an.Add(temp);
            }
            return Json(spes_an, JsonRequestBehavior.AllowGet);
        }
        public ActionResult TeacherProfile()
        {


            return View();
        }


        public ActionResult TeacherSave(Teacher tchr)
        {
            // ViewBag.x carries the classId query value back to the registration form view.
            ViewBag.x = Request["classId"];
            int k = teacherRepository.TeacherSave(tchr);

            // 1 means the teacher was inserted, 0 means saving threw.
            ViewBag.success = k;
            return View("TeacherRegistrationForm");
        }

        [HttpGet]
        public ActionResult ClassSave()
        {

            // classSave reads className, classId and tchrId from the request and returns the
            // profile URL carrying a success flag.
            string url = teacherRepository.classSave(Request);
            return Redirect(url);
        }


        [HttpPost]
        public ActionResult UpLoadLec()
        {
            // Server is passed so the repository can map ~/Files to a disk path; a redirect URL
            // comes back whether or not the file was accepted.
            string url = teacherRepository.uploadLec(Request, Server);
            return Redirect(url);
        }
        [HttpGet]
        public ActionResult Announcement()
        {
            string url = teacherRepository.announcment(Request);
            return Redirect(url);
        }
        [HttpGet]
        public ActionResult editTeacherInfo()
        {
            Models.MyClassEntities db = new MyClassEntities();
            Models.Teacher teacher = db.Teachers.Find(Request["id"]);
            // Only Name and Email change on the tracked entity, and SaveChanges writes those
            // edits.
            teacher.Name = Request["name"];
            teacher.Email = Request["email"];
            db.SaveChanges();
            return Redirect("/Teacher/TeacherProfile/?id=" + Request["id"]);
        }
        [HttpGet]
        public ActionResult delClass()
        {

            string cId = Request["classID"];


            MyClassEntities db = new MyClassEntities();


            // Announcements, lectures and enrollments of the class are all marked for removal
            // along with the class, then saved together in one SaveChanges, so no row is left
            // pointing at a removed class.
            List<Announcment> ans = db.Classes.Find(cId).Announcments.ToList();
            foreach(var a in ans )
            {
                db.Announcments.Remove(a);
            }

            
            List<Lecture> lecs = db.Classes.Find(cId).Lectures.ToList();
            foreach (var l in lecs)
            {
                db.Lectures.Remove(l);
            }

            
            List<StuClass> stdsCls = db.Classes.Find(cId).StuClasses.ToList();
            foreach (var s in stdsCls)
            {
                db.StuClasses.Remove(s);
            }

            Models.Class cls = db.Classes.Find(cId);
            db.Classes.Remove(cls);
             

            db.SaveChanges();

            // The teacher ID must come from c_tchrID in the request, because it is not read from
            // the deleted class.
            return Redirect("/Teacher/TeacherProfile/?id=" + Request["c_tchrID"]);
        }

    }
}
