/*
 * Serves the administrator pages of a school management site. Each page action checks that both
 * adminId and adminName are in the session, then returns a view or redirects to Home/Login. The
 * "Now" actions write posted form values to the database and redirect to another action. The
 * session keys are set elsewhere and cleared by AdminLogOut, so the guarded actions depend on a
 * login having happened first. The JSON actions answer client-side checks on passwords, user ids
 * and message receivers. All reads and writes go through the single ctx field.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using EAD_project.Models;
using System.Data;
using System.Data.Entity;
using System.Collections.Generic;

namespace EAD_Project.Controllers
{
    public partial class AdminController : Controller
    {

        /// <summary>
        /// Shared by every action in this partial class. MVC builds a new controller for each
        /// request, so one context serves one request. That is why the IQueryable results handed to
        /// views in AdminMessage can still be enumerated when the view renders.
        /// </summary>
        CMSDataBaseEntities4 ctx = new CMSDataBaseEntities4();
        // GET: Admin
        public ActionResult AdminHomePage(User user)
        {
            // Both session keys must be present. A session holding only one of them is treated as
            // logged out.
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                // Only rows whose gender is "female" or "male" are counted. Rows with any other
                // value fall into neither total.
                int total_female_teacher = ctx.teachers.Count(x => x.gender == "female");
                int total_male_teacher = ctx.teachers.Count(x => x.gender == "male");
                int total_female_student = ctx.students.Count(x => x.gender == "female");
                int total_male_student = ctx.students.Count(x => x.gender == "male");
                // Messages are told apart by the receiver field. "website" is the value
                // AdminSendMessageNow stores, and "feedback" is the value AdminViewFeedBack reads.
                int total_message = ctx.Messages.Count(x => x.receiver == "website");
                int total_feedback = ctx.Messages.Count(x => x.receiver == "feedback");
                // The ViewBag names do not line up with the counts. teacher holds female teachers,
                // teachers holds male teachers, students holds female students and student holds
                // male students, so the view must read them in that pairing.
                ViewBag.teacher = total_female_teacher;
                ViewBag.teachers = total_male_teacher;
                ViewBag.students = total_female_student;
                ViewBag.student = total_male_student;
                ViewBag.messages = total_message;
                ViewBag.feedback1 = total_feedback;
                return View();
            }
            return RedirectToAction("Login", "Home");
        }


        public ActionResult AdminChangePassword()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                return View();
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminChangePasswordNow(String id, String oldPassword, String newPassword, String conPassword)
        {
            // The posted id must equal the logged-in admin's id, so an admin can change only their
            // own password. A mismatch is handled the same way as a missing session.
            if (Session["adminId"] == null || Session["adminName"] == null || Session["adminId"].ToString() != id)
            {
                return RedirectToAction("Login", "Home");
            }
            User user = ctx.Users.FirstOrDefault(x => x.userId == id);
            // The old password is checked before the confirmation, and either mismatch returns to
            // the form with nothing saved. For example, a correct old password with new "abc" and
            // confirm "abd" redirects to AdminChangePassword.
            if (user.password == oldPassword)
            {
                if (newPassword == conPassword)
                { 
                    user.password = newPassword;
                    // Marking the entity Modified makes SaveChanges update all of its columns, not
                    // only the password.
                    ctx.Entry(user).State = EntityState.Modified;
                    ctx.SaveChanges();
                }
                else
                {
                    return RedirectToAction("AdminChangePassword");
                }
            }
            else
            {
                return RedirectToAction("AdminChangePassword");
            }
            return RedirectToAction("AdminHomePage");

        }

        /// <summary>
        /// Answers true when the typed value differs from the stored password and false when it
        /// matches. Whatever calls it has to read the flag in that sense.
        /// </summary>
        public JsonResult AdminVerifyPassword(String oldPassword)
        {
            // Reads adminId with no session check, so it relies on being called within a logged-in
            // session.
            String adminId = Session["adminId"].ToString();
            User user = ctx.Users.FirstOrDefault(x => x.userId == adminId);
            if (user.password != oldPassword)
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }

        public ActionResult AdminUpdateProfile(string id)
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                User user = ctx.Users.FirstOrDefault(x => x.userId == id);

                return View(user);
            }
            return RedirectToAction("Login", "Home");
        }

        public  ActionResult AdminUpdateProfileNow(string id,string adminName,string adminAddress,string branch, string phone)
        {
            // Uses the same id-must-match-session rule as the password change.
            if (Session["adminId"] == null || Session["adminName"] == null || Session["adminId"].ToString() != id)
            {
                return RedirectToAction("Login", "Home");
            }
            User user = ctx.Users.FirstOrDefault(x => x.userId == id);
            // Name, address, phone and branch are always overwritten together. A field left blank
            // in the form replaces the stored value.
            user.name = adminName;
            user.address = adminAddress;
            user.phone = phone;
            user.branch = branch;
            ctx.Entry(user).State = EntityState.Modified;
            ctx.SaveChanges();
            return RedirectToAction("AdminHomePage");

        }
        public ActionResult AdminAddTeacher()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                return View();
            }
            return RedirectToAction("Login", "Home");
        }


        /// <summary>
        /// Parameters are bound by name from the form. The DateTime and int parameters are
        /// non-nullable, so the form must supply parsable values for them.
        /// </summary>
        public ActionResult AdminAddTeacherNow(string teacher_name, DateTime dateOfBirth, string gender, string education, DateTime teacher_joining_date,int teacher_salary, int teacher_contact, string teacher_address, string teacher_email)
        {
            string id = Session["adminId"].ToString();
            teacher teacher = new teacher();
            teacher.teacher_name = teacher_name;
            teacher.dateOfBirth = dateOfBirth;
            teacher.gender = gender;
            teacher.education = education;
            teacher.teacher_joining_date = teacher_joining_date;
            teacher.teacher_salary = teacher_salary;
            teacher.teacher_contact = teacher_contact;
            teacher.teacher_address = teacher_address;
            teacher.teacher_email = teacher_email;
            // The new teacher is linked through userId to the admin whose session created it.
            teacher.userId = id;
            ctx.teachers.Add(teacher);
            ctx.SaveChanges();
            return RedirectToAction("AdminHomePage");
        }

        public ActionResult AdminDeleteTeacher()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                List<teacher> teacher = ctx.teachers.ToList();
                return View(teacher);
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminDeleteTeacherNow(int id)
        {
            if (Session["adminId"] == null || Session["adminName"] == null)
            {
                return RedirectToAction("Login", "Home");
            }
            // Looks the teacher up by the numeric teacher_id that the deletion list posts back.
            teacher teacher = ctx.teachers.FirstOrDefault(x => x.teacher_id == id);
            ctx.teachers.Remove(teacher);
            ctx.SaveChanges();
            // Returns to the deletion list, which reloads every teacher and so no longer shows the
            // removed row.
            return RedirectToAction("AdminDeleteTeacher");

        }

        public ActionResult AdminAddStudent()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                return View();
            }
            return RedirectToAction("Login", "Home");
        }


        public ActionResult AdminAddStudentNow(string student_id, string student_name, string father_name, DateTime dateOfBirth, int phone, string gender, string address, int fee, string section, string batch)
        {
            String aid = Session["adminId"].ToString();
            student student = new student();
            student.student_id = student_id;
            student.student_name = student_name;
            student.father_name = father_name;
            student.dateOfBirth = dateOfBirth;
            student.phone = phone;
            student.gender = gender;
            student.address = address;
            student.fee = fee;
            student.section = section;
            student.batch = batch;
            // Students record their creating admin in admin_id, whereas teachers use userId.
            student.admin_id = aid;
            ctx.students.Add(student);
            ctx.SaveChanges();
            return RedirectToAction("AdminHomePage");
        }


        /// <summary>
        /// Returns true when a User with that id already exists and false otherwise. It searches
        /// Users, not students.
        /// </summary>
        public JsonResult CheckUserName(String userId)
        {
            User user = ctx.Users.FirstOrDefault(x => x.userId == userId);
            if (user != null)
            {
                return Json(true, JsonRequestBehavior.AllowGet);

            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }

        public ActionResult AdminDeleteStudent()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                List<student> student = ctx.students.ToList();
                return View(student);
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminDeleteStudentNow(string id)
        {
            if (Session["adminId"] == null || Session["adminName"] == null)
            {
                return RedirectToAction("Login", "Home");
            }
            // Students are keyed by the string student_id that the admin typed when adding them.
            student student = ctx.students.FirstOrDefault(x => x.student_id == id);
            ctx.students.Remove(student);
            ctx.SaveChanges();
            return RedirectToAction("AdminDeleteStudent");

        }
        public ActionResult AdminViewAllStudents()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                List<student> student = ctx.students.ToList();
                return View(student);
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminViewAllTeachers()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                List<teacher> teacher = ctx.teachers.ToList();
                return View(teacher);
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminViewFeedBack()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                // ToList pulls every message into memory, and then the filter and LastOrDefault
                // run there. "Last" therefore means the final feedback row in the order the
                // database returned them.
                Message message = ctx.Messages.ToList().Where(x => x.receiver == "feedback").LastOrDefault();
                // The content is also copied into ViewBag, or null when no feedback exists, so the
                // view can show it without dereferencing a null model.
                ViewBag.message = message == null ? null : message.messageContent;
                return View(message);
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminViewAllStudentResults()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                // Loads every user, not only students, together with every result. The view is
                // left to pair them up.
                List<User> student = ctx.Users.ToList();
                List<Result> results = ctx.Results.ToList();
                ViewBag.students = student;
                ViewBag.results = results;
                return View();
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminAddSubject()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                return View();
            }
            return RedirectToAction("Login", "Home");
        }

        public ActionResult AdminMessage()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                String adminId = Session["adminId"].ToString();
                // Incoming messages are those addressed to this admin's id and sent by someone
                // else. Both queries stay unexecuted until the view enumerates them.
                IQueryable<Message> message = ctx.Messages.Where(x => x.sender != adminId && x.receiver == adminId);
                IQueryable<User> user = ctx.Users.Where(x => x.userId != adminId);
                ViewBag.Messages = message;
                ViewBag.Users = user;
                return View();
            }
            return RedirectToAction("Login", "Home");
        }


        public ActionResult AdminSendMessage()
        {
            if (Session["adminId"] != null && Session["adminName"] != null)
            {
                return View();
            }
            return RedirectToAction("Login", "Home");
        }


        /// <summary>
        /// Works in the opposite sense to CheckUserName. It returns false when the receiver id
        /// exists and true when it does not.
        /// </summary>
        public JsonResult AdminCheckReceiver(String receiver)
        {
            User user = ctx.Users.FirstOrDefault(x => x.userId == receiver);
            if (user != null)
            {
                return Json(false, JsonRequestBehavior.AllowGet);

            }
            return Json(true, JsonRequestBehavior.AllowGet);
        }
        public ActionResult AdminSendMessageNow(Message message)
        {
            // The sender comes from the session. Any receiver posted with the form is overwritten
            // with "website", the value AdminHomePage counts as messages.
            String sender = Session["adminId"].ToString();
            DateTime current = DateTime.UtcNow;
            // The date is stored as text in the server culture's short date pattern, taken from
            // UTC time. Near midnight it can differ from the local calendar date.
            String date = current.ToString("d");
            message.sender = sender;
            message.date = date;
            message.receiver = "website";
            ctx.Messages.Add(message);
            ctx.SaveChanges();
            return RedirectToAction("AdminHomePage");
        }


        public ActionResult AdminLogOut()
        {
            // Clearing both keys makes every guarded action redirect to the login page until the
            // admin logs in again.
            Session["adminName"] = null;
            Session["adminId"] = null;
            return RedirectToAction("index", "Home");
        }
       
    }
}
