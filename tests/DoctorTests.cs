/*
 * Exercises the doctor directory. It covers admin login, adding doctors with up to two practice
 * areas, diseases and an image, editing, marking doctors deleted, searching and profiles, and the
 * sync API that reports changes since a given time. The Add helper posts the full add form, then
 * recovers the new doctor's id by scraping the first /Edit/Index/ link from the admin search page.
 * Every test that needs an id therefore relies on Add/add redirecting to /Options and on the
 * search listing the name. Each test uses its own doctor name because all tests share one
 * database. SyncNeededOnlyBeforeTheLastLog empties the Loggings table directly.
 */
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace EAD_Project.Tests
{
    [Collection("app")]
    public class DoctorTests
    {
        private readonly AppFixture app;

        public DoctorTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Reads fields as alternating name/value pairs, so fields[0] is a name and fields[1] its
        /// value, and expects an even count. The three-byte image part named image is added only
        /// when a file name is given.
        /// </summary>
        private static MultipartFormDataContent Form(string image, params string[] fields)
        {
            var form = new MultipartFormDataContent();
            for (int i = 0; i < fields.Length; i += 2) form.Add(new StringContent(fields[i + 1]), fields[i]);
            if (image != null) form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "image", image);
            return form;
        }

        // Adds a doctor through Add/add and finds its id through Admin_search.
        private int Add(HttpClient c, string name, string city, string spec, string area2, string image = null, string landing = "/Options")
        {
            // The caller supplies area2. Passing "", as most callers do, leaves a doctor with a
            // single area. area3 and the second and third diseases are always sent empty.
            var r = app.Post(c, "/Add/add", Form(image, "name", name, "phone_num", "0300", "specialization", spec,
                "education", "MBBS", "city", city, "experience", "5", "category", "Male",
                "area1", name + "Area", "fees1", "900", "days1", "Mon", "longitude", "74.3", "latitude", "31.5", "start_time1", "9", "end_time1", "5",
                "area2", area2, "fees2", "500", "days2", "Tue", "longitude2", "1", "latitude2", "2", "start_time2", "1", "end_time2", "2",
                "area3", "", "diseases", name + "Ill", "diseases2", "", "diseases3", ""));
            // landing is the expected redirect: /Options when the doctor is saved, and /Add when
            // the input is refused, as with an .aspx image.
            Assert.Equal(landing, r.Location);
            // A refused add saved no doctor, so there is no id to look up and 0 is returned.
            if (landing != "/Options") return 0;
            // Takes the first /Edit/Index/<digits> link on the search page for the name. For
            // example, a link /Edit/Index/42 gives 42. Names are unique per test, so that link
            // belongs to the doctor just added.
            return int.Parse(Regex.Match(app.Get(c, "/Admin_search/Index?search=" + name).Body, @"/Edit/Index/(\d+)").Groups[1].Value);
        }

        [Fact]
        public void LoginGoesToOptionsOnlyWithTheRightPassword()
        {
            var c = app.Client();
            Assert.Contains("/Login/loginaprove/1", app.Get(c, "/Login/Index").Body);
            // The right password redirects to /Options, and a wrong one redirects back to /Login.
            Assert.Equal("/Options", app.Post(c, "/Login/loginaprove/1", "email", "admin@doctors.local", "password", "admin").Location);
            Assert.Equal("/Login", app.Post(c, "/Login/loginaprove/1", "email", "admin@doctors.local", "password", "wrong").Location);
        }

        [Fact]
        public void OptionsOffersAddSearchAndEdit()
        {
            var body = app.Get(app.Client(), "/Options/Index").Body;
            Assert.Contains("/Add", body);
            Assert.Contains("/Search", body);
            Assert.Contains("/Admin_search", body);
        }

        [Fact]
        public void AddSavesDoctorLinkedAreasDiseasesAndImage()
        {
            var c = app.Client();
            Assert.Contains("name=\"area3\"", app.Get(c, "/Add/Index").Body);
            Add(c, "Evil", "Quetta", "Eyes", "", "evil.aspx", "/Add");
            // The refused add wrote neither the image file nor a doctor row that search could
            // find.
            Assert.False(File.Exists(Path.Combine(app.AppDir, "images", "evil.aspx")));
            Assert.DoesNotContain("Evil", app.Get(c, "/Admin_search/Index?search=Evil").Body);
            int id = Add(c, "Addy", "Quetta", "Eyes", "", "addy.png");
            var edit = app.Get(c, "/Edit/Index/" + id).Body;
            Assert.Contains("value=\"AddyArea\"", edit);
            Assert.Contains("value=\"AddyIll\"", edit);
            // With area2 empty, the edit page holds one area and one disease, so neither area2 nor
            // name2 fields appear.
            Assert.DoesNotContain("name=\"area2\"", edit);
            Assert.DoesNotContain("name=\"name2\"", edit);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "images", "addy.png")));
            // syncData from an early time includes the new doctor, serialised with id followed by
            // name.
            Assert.Contains("\"id\":" + id + ",\"name\":\"Addy\"", app.Get(c, "/api/Sync/syncData?time=2000-01-01").Body);
        }

        [Fact]
        public void UpdateSavesDoctorAreasDiseasesAndImage()
        {
            var c = app.Client();
            int id = Add(c, "Eddy", "Multan", "Skin", "Second");
            // The edit form uses different field names from the add form: phone,
            // longitude1/latitude1, and name1 for the first disease.
            var r = app.Post(c, "/Edit/update/" + id, Form("eddy.png", "name", "Eddy2", "phone", "0311", "city", "Sukkur",
                "experience", "7", "specialization", "Bones",
                "area1", "NewArea", "fees1", "1", "days1", "Fri", "longitude1", "3", "latitude1", "4", "start_time1", "8", "end_time1", "4",
                "area2", "Second", "fees2", "1", "days2", "Fri", "longitude2", "3", "latitude2", "4", "start_time2", "8", "end_time2", "4",
                "name1", "NewIll"));
            Assert.Equal("/Options", r.Location);
            var edit = app.Get(c, "/Edit/Index/" + id).Body;
            foreach (var v in new[] { "Eddy2", "0311", "Sukkur", "Bones", "NewArea", "NewIll" }) Assert.Contains("value=\"" + v + "\"", edit);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "images", "eddy.png")));
            // The edited doctor is the first entry of updatedDoctors when syncing from an early
            // time.
            Assert.Contains("\"updatedDoctors\":[{\"id\":" + id, app.Get(c, "/api/Sync/syncData?time=2000-01-01").Body);
        }

        [Fact]
        public void DeleteMarksDoctorInactiveAndLogsItNow()
        {
            var c = app.Client();
            int id = Add(c, "Dele", "Hyderabad", "Teeth", "");
            // Asks syncData with a far-future time only to read the server's current syncTime. The
            // regex stops at a quote or Z so that the value can be sent back as a time, and the
            // delete that follows falls after it.
            string since = Regex.Match(app.Get(c, "/api/Sync/syncData?time=2100-01-01").Body, "\"syncTime\":\"([^\"Z]*)").Groups[1].Value;
            Assert.Equal("/Options", app.Get(c, "/Edit/delete/" + id).Location);
            // The delete keeps the row: admin search still lists the doctor, with N after its
            // speciality and city.
            Assert.Contains("<td>Teeth</td><td>Hyderabad</td><td>N</td>", app.Get(c, "/Admin_search/Index?search=Dele").Body);
            // A sync from just before the delete reports the id under deletedDoctors.
            Assert.Contains("\"deletedDoctors\":[" + id + "]", app.Get(c, "/api/Sync/syncData?time=" + since).Body);
        }

        [Fact]
        public void SearchByAreaSpecialityNameOrAll()
        {
            var c = app.Client();
            Add(c, "Sami", "Peshawar", "Heart", "");
            Add(c, "Tariq", "Gilgit", "Lungs", "");
            // The parameter is spelled catergory as the app reads it. A prefix of the area, the
            // speciality or the name each finds the first doctor only.
            foreach (var q in new[] { "catergory=area&search=Pesh", "catergory=speciality&search=Hea", "catergory=name&search=Sam" })
            {
                var body = app.Get(c, "/Search/Index?" + q).Body;
                Assert.Contains(">Sami<", body);
                Assert.DoesNotContain(">Tariq<", body);
            }
            // With no parameters the search lists every doctor.
            var all = app.Get(c, "/Search/Index").Body;
            Assert.Contains(">Sami<", all);
            Assert.Contains(">Tariq<", all);
        }

        [Fact]
        public void ProfileShowsOneDoctor()
        {
            var c = app.Client();
            int id = Add(c, "Proff", "Swat", "Ears", "");
            var body = app.Get(c, "/Profile/Index/" + id).Body;
            Assert.Contains("<h1>Proff</h1>", body);
            Assert.Contains("Ears", body);
        }

        [Fact]
        public void SyncNeededOnlyBeforeTheLastLog()
        {
            var c = app.Client();
            // With Loggings empty, GetDateTime answers 01. After Add writes a log entry, a time
            // before that entry gets 00 and a time after it gets 01 again.
            app.Sql("Database_projectEntities13", "delete from Loggings");
            Assert.Contains("\"respCode\":\"01\"", app.Get(c, "/api/Sync/GetDateTime?time=2000-01-01").Body);
            Add(c, "Synco", "Kohat", "Feet", "");
            Assert.Contains("\"respCode\":\"00\"", app.Get(c, "/api/Sync/GetDateTime?time=2000-01-01").Body);
            Assert.Contains("\"respCode\":\"01\"", app.Get(c, "/api/Sync/GetDateTime?time=2100-01-01").Body);
        }
    }
}
