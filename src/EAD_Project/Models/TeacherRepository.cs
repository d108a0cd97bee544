/*
 * Performs the teacher-side reads and writes, and each method opens its own MyClassEntities
 * context. The teacher and class saves turn exceptions into a status: 1 or 0, or a true/false
 * query flag. Lecture upload and announcement posting let exceptions propagate. Both return the
 * TeacherHome URL with userName and classId, so the page reopens on the same class. Request fields
 * are read by name, so the form field names in the views must match them.
 */
using System;
using System.Linq;
using System.Web;
using EAD_Project.Utils;

namespace EAD_Project.Models
{
    public class TeacherRepository : ITeacherRepository
    {
        public TeacherHome setTeacherHome(string tchrId)
        {
            MyClassEntities connection = new MyClassEntities();
            TeacherHome teacherHome = new TeacherHome();
            // First throws if the ID is unknown; the class query then reuses the found teacher's
            // ID.
            teacherHome.teacher = connection.Teachers.First(x => x.TeacherID == tchrId);
            teacherHome.classes = connection.Classes.Where(x => x.TeacherId == teacherHome.teacher.TeacherID).ToList();
            return teacherHome;
        }
        public int TeacherSave(Teacher tchr)
        {
            int success = 0;
            MyClassEntities connection = new MyClassEntities();
            try
            {
                connection.Teachers.Add(tchr);
                connection.SaveChanges();
                success = 1;
            }
            catch (Exception e)
            {
                success = 0;
            }
         
            return success;
        }
        public string classSave(System.Web.HttpRequestBase Request)
        {
            string className = Request["className"];
            string classId = Request["classId"];
            string teacherId = Request["tchrId"];
            string IsClassSuccessful = "false";
            string url = "";

            MyClassEntities connection = new MyClassEntities();
            Models.Class cls = new Models.Class();
            cls.Name = className;
            cls.ClassId = classId;
            cls.TeacherId = teacherId;

            try 
            {
                connection.Classes.Add(cls);
                connection.SaveChanges();
                IsClassSuccessful = "true";
            }
            catch(Exception ex)
            {
                IsClassSuccessful = "false";
            }
            // For teacher T1 and a failed insert, the result is
            // /Teacher/TeacherProfile/?id=T1&success=false.
            url = "/Teacher/TeacherProfile/?id=" + teacherId + "&success=" + IsClassSuccessful;

            return url;

        }
        public string uploadLec(System.Web.HttpRequestBase Request, System.Web.HttpServerUtilityBase Server)
        {
            // Only the first uploaded file is handled.
            var file = Request.Files[0];
            // GetFileName strips any folder part sent by the client, so only the bare name is
            // stored and used on disk.
            var fileName = System.IO.Path.GetFileName(file.FileName);
            var tchrId = Request["tchrId"];
            var classId = Request["classId"];
            // When App_Utils.isDocument rejects the name, nothing is stored and the teacher
            // returns to the same class page.
            if (!App_Utils.isDocument(fileName))
                return "/Teacher/TeacherHome/?userName=" + tchrId + "&classId=" + classId;
            MyClassEntities connection = new MyClassEntities();
            Models.Lecture lec = new Models.Lecture();
            lec.Name = fileName;
            lec.Path = Server.MapPath("~/Files/" + fileName);
            lec.ClassID = classId;
            connection.Lectures.Add(lec);
            // The lecture row is saved before the file is written, so a failed save leaves no
            // file, while a failed SaveAs leaves a row without one.
            connection.SaveChanges();
            file.SaveAs(Server.MapPath(@"~//Files//" + fileName));
            // The path query value is the server disk path produced by MapPath.
            return "/Teacher/TeacherHome/?userName=" + tchrId + "&classId=" + classId + "&path=" + lec.Path;
        }
        public string announcment(System.Web.HttpRequestBase Request)
        {
            // This form uses the field names t_Id, c_id and an, unlike the other actions.
            var tchrId = Request["t_Id"];
            var classId = Request["c_id"];
            var announcmentText = Request["an"];
            MyClassEntities connection = new MyClassEntities();
            Models.Announcment ann = new Models.Announcment();
            ann.Announment = announcmentText;
            ann.ClassID = classId;
            connection.Announcments.Add(ann);
            connection.SaveChanges();
            return "/Teacher/TeacherHome/?userName=" + tchrId + "&classId=" + classId;
        }
    }
}
