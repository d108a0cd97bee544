/*
 * Drives the classroom screens of the running web app over HTTP and checks the HTML, JSON,
 * redirect targets and status codes that come back. Each test takes a client from the shared
 * AppFixture and registers teachers and students, creates classes, uploads lectures and posts
 * announcements. The Teacher helper is the usual first step: it saves a teacher and one class so
 * that later calls have something to act on. All tests use one database, so each test uses its own
 * ids to keep rows from clashing. Enrolment rows are read directly through AppFixture.Sql where no
 * page shows them.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

namespace EAD_Project.Tests
{
    /// <summary>
    /// Classes in the "app" collection share one AppFixture instance, and xUnit runs them one after
    /// another, so every test here acts on the same app and database.
    /// </summary>
    [Collection("app")]
    public class ClassroomTests
    {
        private readonly AppFixture app;

        public ClassroomTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Saves the teacher with a made-up name, email and password, then creates class classId
        /// named Maths for it. Neither reply is checked, so a failed save only shows up in the
        /// caller's later asserts.
        /// </summary>
        private void Teacher(HttpClient c, string id, string classId)
        {
            app.Post(c, "/Teacher/TeacherSave", "TeacherID", id, "Name", "T " + id, "Email", id + "@x", "Password", "p");
            app.Get(c, "/Teacher/ClassSave?tchrId=" + id + "&classId=" + classId + "&className=Maths");
        }

        [Fact]
        public void TeacherRegistrationSavesAndTakenIdGivesZero()
        {
            var c = app.Client();
            Assert.Contains("name=\"TeacherID\"", app.Get(c, "/Teacher/TeacherRegistrationForm").Body);
            // A new id answers "Success: 1". Saving the same id again answers "Success: 0" even
            // though the name differs, so the id is what must be unique.
            Assert.Contains("Success: 1", app.Post(c, "/Teacher/TeacherSave", "TeacherID", "reg1", "Name", "Ann").Body);
            Assert.Contains("Success: 0", app.Post(c, "/Teacher/TeacherSave", "TeacherID", "reg1", "Name", "Bob").Body);
        }

        [Fact]
        public void TeacherProfileSavesClassesAndEditsTeacher()
        {
            var c = app.Client();
            Teacher(c, "prof1", "pc0");
            // ClassSave redirects to the teacher's profile with success=true for a new class id,
            // and with success=false when the same class id is saved a second time.
            Assert.Equal("/Teacher/TeacherProfile/?id=prof1&success=true",
                app.Get(c, "/Teacher/ClassSave?tchrId=prof1&classId=pc1&className=Art").Location);
            Assert.Equal("/Teacher/TeacherProfile/?id=prof1&success=false",
                app.Get(c, "/Teacher/ClassSave?tchrId=prof1&classId=pc1&className=Art").Location);
            Assert.Contains("action=\"/Teacher/delClass\"", app.Get(c, "/Teacher/TeacherProfile?id=prof1").Body);
            // editTeacherInfo only redirects back to the profile; the new name and email are
            // checked on TeacherHome below.
            Assert.Equal("/Teacher/TeacherProfile/?id=prof1",
                app.Get(c, "/Teacher/editTeacherInfo?id=prof1&name=Renamed&email=r@x").Location);
            var home = app.Get(c, "/Teacher/TeacherHome?userName=prof1").Body;
            Assert.Contains("Renamed", home);
            Assert.Contains("r@x", home);
            // Classes are listed on the home page as "name (id)", here Art (pc1).
            Assert.Contains("Art (pc1)", home);
        }

        [Fact]
        public void TeacherHomeUploadsLecturesAndAnnounces()
        {
            var c = app.Client();
            Teacher(c, "home1", "hc1");
            // Builds the form that UpLoadLec reads: text parts tchrId and classId, plus a file
            // part named file that carries the upload's file name.
            var form = new MultipartFormDataContent();
            form.Add(new StringContent("home1"), "tchrId");
            form.Add(new StringContent("hc1"), "classId");
            form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes("notes")), "file", "week1.txt");
            // Only the start of the redirect is checked for an accepted upload, while the rejected
            // upload below must redirect to exactly this address.
            Assert.StartsWith("/Teacher/TeacherHome/?userName=home1&classId=hc1", app.Post(c, "/Teacher/UpLoadLec", form).Location);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "Files", "week1.txt")));
            // Uploads a second file for the same teacher and class with a .aspx name. The app
            // redirects without saving it, and the name never reaches the home page.
            form = new MultipartFormDataContent { { new StringContent("home1"), "tchrId" }, { new StringContent("hc1"), "classId" } };
            form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes("x")), "file", "week2.aspx");
            Assert.Equal("/Teacher/TeacherHome/?userName=home1&classId=hc1", app.Post(c, "/Teacher/UpLoadLec", form).Location);
            Assert.False(File.Exists(Path.Combine(app.AppDir, "Files", "week2.aspx")));
            // The announcement travels in the query string, where + decodes to a space, so the
            // page and the JSON both show "Exam friday".
            app.Get(c, "/Teacher/Announcement?t_Id=home1&c_id=hc1&an=Exam+friday");
            var home = app.Get(c, "/Teacher/TeacherHome?userName=home1").Body;
            Assert.Contains("<li>week1.txt</li>", home);
            Assert.DoesNotContain("week2", home);
            Assert.Contains("<li>Exam friday</li>", home);
            Assert.Contains("\"Name\":\"week1.txt\"", app.Get(c, "/Teacher/getLectures?classId=hc1").Body);
            Assert.Contains("\"Announment\":\"Exam friday\"", app.Get(c, "/Teacher/getAnnouncments?classId=hc1").Body);
        }

        [Fact]
        public void StudentRegistrationSaves()
        {
            var c = app.Client();
            Assert.Contains("name=\"StuID\"", app.Get(c, "/Student/StudentRegistrationForm").Body);
            Assert.Contains("Success: 1", app.Post(c, "/Student/StudentSave", "StuID", "sreg1", "Name", "Sam").Body);
        }

        [Fact]
        public void StudentJoinsAndLeavesOnlyOwnEnrolment()
        {
            var c = app.Client();
            Teacher(c, "st1", "sc1");
            // Two students join the same class so that one of them leaving can be shown to keep
            // the other's enrolment.
            foreach (var s in new[] { "stu1", "stu2" }) app.Post(c, "/Student/StudentSave", "StuID", s, "Name", s);
            Assert.Contains("Student home: stu1", app.Get(c, "/Student/StudentHome?stuId=stu1").Body);
            Assert.Contains("name=\"stuName\" value=\"stu1\"", app.Get(c, "/Student/StudentProfile?id=stu1").Body);
            // addClass answers plain "true" or "false", and answers false when either the class or
            // the student does not exist.
            Assert.Equal("true", app.Get(c, "/Student/addClass?stuId=stu1&classId=sc1").Body);
            Assert.Equal("true", app.Get(c, "/Student/addClass?stuId=stu2&classId=sc1").Body);
            Assert.Equal("false", app.Get(c, "/Student/addClass?stuId=stu1&classId=nosuch").Body);
            Assert.Equal("false", app.Get(c, "/Student/addClass?stuId=nobody&classId=sc1").Body);
            // Confirms that the two refused joins wrote no StuClasses row; Sql returns the count
            // as the text "0".
            Assert.Equal("0", app.Sql("MyClassEntities", "select count(*) from StuClasses where ClassID = 'nosuch' or StuID = 'nobody'"));
            // The first leave redirects to stu2's profile. Repeating it fails with 500 because the
            // enrolment is gone. stu1's enrolment in the same class is untouched, so its leave
            // still redirects (302 Found).
            Assert.Equal("/Student/StudentProfile/?id=stu2", app.Get(c, "/Student/leaveClass?classID=sc1&stuName=stu2").Location);
            Assert.Equal(HttpStatusCode.InternalServerError, app.Get(c, "/Student/leaveClass?classID=sc1&stuName=stu2").Status);
            Assert.Equal(HttpStatusCode.Found, app.Get(c, "/Student/leaveClass?classID=sc1&stuName=stu1").Status);
        }

        [Fact]
        public void DeletingClassRemovesItsLecturesAnnouncementsAndEnrolments()
        {
            var c = app.Client();
            Teacher(c, "del1", "dc1");
            var form = new MultipartFormDataContent();
            form.Add(new StringContent("del1"), "tchrId");
            form.Add(new StringContent("dc1"), "classId");
            form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes("x")), "file", "del.txt");
            app.Post(c, "/Teacher/UpLoadLec", form);
            app.Get(c, "/Teacher/Announcement?t_Id=del1&c_id=dc1&an=bye");
            app.Post(c, "/Student/StudentSave", "StuID", "dstu", "Name", "D");
            Assert.Equal("true", app.Get(c, "/Student/addClass?stuId=dstu&classId=dc1").Body);
            // delClass takes the class id and its teacher id, and redirects to that teacher's
            // profile.
            Assert.Equal("/Teacher/TeacherProfile/?id=del1", app.Get(c, "/Teacher/delClass?classID=dc1&c_tchrID=del1").Location);
            Assert.DoesNotContain("(dc1)", app.Get(c, "/Teacher/TeacherHome?userName=del1").Body);
            // The same id again starts empty: nothing of the old class is left.
            Assert.EndsWith("success=true", app.Get(c, "/Teacher/ClassSave?tchrId=del1&classId=dc1&className=New").Location);
            // After the class is re-created under the same id, its lecture and announcement lists
            // are empty JSON arrays. The old student's leave fails with 500 because the enrolment
            // went with the deleted class.
            Assert.Equal("[]", app.Get(c, "/Teacher/getLectures?classId=dc1").Body);
            Assert.Equal("[]", app.Get(c, "/Teacher/getAnnouncments?classId=dc1").Body);
            Assert.Equal(HttpStatusCode.InternalServerError, app.Get(c, "/Student/leaveClass?classID=dc1&stuName=dstu").Status);
        }
    }
}
