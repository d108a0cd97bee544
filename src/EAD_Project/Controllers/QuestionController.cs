/*
 * Adds and deletes questions. Adding goes through the injected IuserRes, while deleting uses its
 * own context directly. Both actions then redirect to Home/Login, which lists the questions.
 */
using Ead_project.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Ead_project.Controllers
{
    public class QuestionController : Controller
    {
        IuserRes res;
        public QuestionController(IuserRes u)
        {
            res = u;
        }
        public ViewResult Index()
        {
            return View("Add_quest");
        }
        /// <summary>
        /// u is the question's key; if nothing matches, no row is removed, SaveChanges still runs
        /// with nothing to save, and the redirect happens as usual.
        /// </summary>
        public ActionResult Delete_ques(int u)
        {

            var entities = new Database1Entities4();
          

            Question q = entities.Questions.Find(u);

            if (q != null)
                entities.Questions.Remove(q);

            entities.SaveChanges();
            return RedirectToAction("Login","Home");
        }
        public ActionResult quest_add()
        {
            // These are request values, and a key that was not sent yields null in the matching
            // field.
            string question = Request["quest"];
            string category = Request["catag"];
            string username = Request["User"];
            Question q = new Question();
            q.Question1 = question;
            q.Catagory = category;
            q.Username = username;
            res.save_ques(q);
            return RedirectToAction("Login", "Home");
        }
    }
}
