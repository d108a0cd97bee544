/*
 * Drives the web app end to end through a shared fixture, sending page requests and form posts and
 * checking status codes, redirect locations and body fragments. Each test takes fresh clients from
 * the fixture, but phones and users written by one test stay in the one shared app for later
 * tests, so a custom orderer runs the empty-shop check first. Helpers log in a customer or the
 * admin and upload a phone as a multipart form carrying an anti-forgery token read from the upload
 * page with the same client.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace EAD_Project.Tests
{
    /// <summary>Runs the empty-shop test before any test adds a phone.</summary>
    public class EmptyShopFirst : ITestCaseOrderer
    {
        /// <summary>
        /// A bool key sorts false before true, so only the case named EmptyShopIndexAnswers gets
        /// key false and moves to the front, and stable OrderBy keeps the rest in their incoming
        /// order, e.g. [A, EmptyShopIndexAnswers, B] becomes [EmptyShopIndexAnswers, A, B].
        /// </summary>
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
        {
            return cases.OrderBy(c => c.TestMethod.Method.Name != "EmptyShopIndexAnswers");
        }
    }

    /// <summary>
    /// The orderer is found by its full type name and assembly name as strings, so renaming the
    /// class or namespace above must be matched here.
    /// </summary>
    [Collection("app")]
    [TestCaseOrderer("EAD_Project.Tests.EmptyShopFirst", "EAD_Project.Tests")]
    public class MobileTests
    {
        private readonly AppFixture app;

        public MobileTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// A customer login is expected to redirect to /User/Index, unlike the admin's
        /// /Admin/AddMobile, and the same client is returned for the requests that follow.
        /// </summary>
        private HttpClient LoggedIn(string name, string pwd)
        {
            var client = app.Client();
            Assert.Equal("/User/Index", app.Post(client, "/User/login", "Name", name, "Password", pwd).Location);
            return client;
        }

        private HttpClient Admin()
        {
            var admin = app.Client();
            Assert.Equal("/Admin/AddMobile", app.Post(admin, "/User/login", "Name", "admin", "Password", "admin").Location);
            return admin;
        }

        /// <summary>
        /// With no client given, a new admin login is made for each call. The image suffix is
        /// joined to the model for the upload file name, e.g. model "AD3" with ".aspx" gives
        /// "AD3.aspx".
        /// </summary>
        private Reply Add(string url, string company, string model, int price, int camera, string image = ".png", HttpClient admin = null)
        {
            admin = admin ?? Admin();
            var form = new MultipartFormDataContent();
            // The token is fetched with the client that posts the form, so a visitor client passed
            // in sends its own token.
            form.Add(new StringContent(app.Token(admin, "/Mobile/uploadMobile")), "__RequestVerificationToken");
            foreach (var f in new[] { "OS", "Memory", "Colour", "Browser", "Processor", "RingTone" }) form.Add(new StringContent("x"), f);
            form.Add(new StringContent(company), "CompanyName");
            form.Add(new StringContent(model), "Model");
            form.Add(new StringContent(price.ToString()), "Price");
            form.Add(new StringContent(camera.ToString()), "Camera");
            // Three bytes are enough for the upload, and the file name is what the image folder
            // check looks for.
            form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", model + image);
            return app.Post(admin, url, form);
        }

        /// <summary>
        /// Only a bare "&lt;td&gt;" is matched, so the count stands for the number of phone slots a
        /// listing renders.
        /// </summary>
        private static int Cells(Reply r)
        {
            return Regex.Matches(r.Body, "<td>").Count;
        }

        /// <summary>
        /// Zero cells holds only while no phone has been added, which is why the orderer puts this
        /// test first.
        /// </summary>
        [Fact]
        public void EmptyShopIndexAnswers()
        {
            var r = app.Get(app.Client(), "/User/Index");
            Assert.Equal(200, (int)r.Status);
            Assert.Equal(0, Cells(r));
        }

        [Fact]
        public void SignupSavesAndCheckAnswersTaken()
        {
            var c = app.Client();
            Assert.Contains("name=\"pwd\"", app.Get(c, "/User/Signup").Body);
            // The check endpoint answers with a plain "false" or "true" body for whether the name
            // is taken.
            Assert.Equal("false", app.Get(c, "/User/check?u=sam").Body);
            app.Post(c, "/User/Save", "n", "sam", "email", "sam@x.local", "pwd", "p1");
            Assert.Equal("true", app.Get(c, "/User/check?u=sam").Body);
        }

        [Fact]
        public void LogInSendsAdminCustomerAndWrongPasswordApart()
        {
            var c = app.Client();
            app.Post(c, "/User/Save", "n", "kim", "email", "kim@x.local", "pwd", "k1");
            Assert.Equal("false", app.Get(c, "/User/checkSession").Body);
            Assert.Contains("name=\"Password\"", app.Get(c, "/User/newLogin").Body);
            // A wrong password sends the client back to the login page and leaves it without a
            // session.
            Assert.Equal("/User/newLogin", app.Post(c, "/User/login", "Name", "kim", "Password", "bad").Location);
            Assert.Equal("false", app.Get(c, "/User/checkSession").Body);
            Assert.Equal("/Admin/AddMobile", app.Post(c, "/User/login", "Name", "admin", "Password", "admin").Location);
            c = LoggedIn("kim", "k1");
            Assert.Equal("true", app.Get(c, "/User/checkSession").Body);
            Assert.Contains("<h1>Log out</h1>", app.Get(c, "/User/logOut").Body);
            // The session is checked only after the login page is visited again following the
            // logout page.
            app.Get(c, "/User/newLogin");
            Assert.Equal("false", app.Get(c, "/User/checkSession").Body);
        }

        [Fact]
        public void ForgotPasswordSetsNewPasswordOrReturnsToLogIn()
        {
            var c = app.Client();
            app.Post(c, "/User/Save", "n", "lee", "email", "lee@x.local", "pwd", "old");
            // An unknown email returns to the login page, while a known one redirects home and its
            // new password works at once.
            Assert.Equal("/User/newLogin", app.Post(c, "/User/forgotPassword", "email", "no@x.local", "pwd", "z").Location);
            Assert.Equal("/Home/Index", app.Post(c, "/User/forgotPassword", "email", "lee@x.local", "pwd", "new").Location);
            LoggedIn("lee", "new");
        }

        [Fact]
        public void BrowseListsPhonesPaddedToRowsOfFour()
        {
            Add("/Admin/save", "Browsy", "B1", 10, 5);
            var c = app.Client();
            Assert.Contains("Browsy B1", app.Get(c, "/User/Index").Body);
            Assert.Contains("Browsy B1", app.Get(c, "/Mobile/newProduct").Body);
            Assert.Contains("<h1>Old mobiles</h1>", app.Get(c, "/Mobile/oldProduct").Body);
            Assert.Contains("Browsy", app.Get(c, "/Mobile/Details?u=B1").Body);
            var one = app.Get(c, "/Mobile/SearchByBrands?u=Browsy");
            // One phone still fills four cells, and its name shows in all four, so a row is padded
            // to four by repeating it.
            Assert.Equal(4, Cells(one));
            Assert.Equal(4, Regex.Matches(one.Body, "Browsy B1").Count);
            Assert.Equal(0, Cells(app.Get(c, "/Mobile/SearchByBrands?u=Nobody")));
            foreach (var m in new[] { "Q1", "Q2", "Q3", "Q4" }) Add("/Admin/save", "Quad", m, 10, 5);
            // Four phones fill exactly one row of four, with no padding added.
            Assert.Equal(4, Cells(app.Get(c, "/Mobile/SearchByBrands?u=Quad")));
        }

        [Fact]
        public void SearchByBrandPriceBoundsAndCamera()
        {
            Add("/Admin/save", "Searchy", "S1", 7001, 77);
            Add("/Admin/save", "Searchy", "S2", 7002, 78);
            Add("/Admin/save", "Searchy", "S3", 7003, 78);
            var c = app.Client();
            var brand = app.Get(c, "/Mobile/SearchByBrands?u=Searchy").Body;
            Assert.Contains("S1", brand);
            Assert.Contains("S3", brand);
            // With bounds 7001 and 7003 only the 7002 phone is listed, so both price bounds are
            // exclusive.
            var price = app.Get(c, "/Mobile/SearchByPrice?u=7001,7003").Body;
            Assert.Contains("S2", price);
            Assert.DoesNotContain("S1", price);
            Assert.DoesNotContain("S3", price);
            // Camera search matches the exact value, so 77 finds S1 but not the 78 phones.
            var camera = app.Get(c, "/Mobile/SearchByCamera?u=77").Body;
            Assert.Contains("S1", camera);
            Assert.DoesNotContain("S2", camera);
        }

        [Fact]
        public void CartHoldsOneThenTwoPhonesForCustomersOnly()
        {
            var c = app.Client();
            // The item is sent as brand, model and a third part joined by commas. An anonymous
            // client is sent to the login page, and it is sent again after visiting that page.
            Assert.Equal("/User/newLogin", app.Get(c, "/User/AddToCart?u=A,A1,p").Location);
            app.Get(c, "/User/newLogin");
            Assert.Equal("/User/newLogin", app.Get(c, "/User/AddToCart?u=A,A1,p").Location);
            app.Post(c, "/User/Save", "n", "cat", "email", "cat@x.local", "pwd", "c1");
            c = LoggedIn("cat", "c1");
            var one = app.Get(c, "/User/AddToCart?u=A,A1,p").Body;
            Assert.Contains("Cart: 1", one);
            var two = app.Get(c, "/User/AddToCart?u=B,B1,p").Body;
            Assert.Contains("Cart: 2", two);
            Assert.Contains("A A1", two);
            Assert.Contains("B B1", two);
        }

        [Fact]
        public void AdminAddsUpdatesDeletesAndListsPhones()
        {
            var visitor = app.Client();
            // Each admin page and each save or update post from a visitor must redirect to the
            // login page; the visitor's AD0 is later checked as absent.
            foreach (var page in new[] { "AddMobile", "deleteMobile", "up" })
                Assert.Equal("/User/newLogin", app.Get(visitor, "/Admin/" + page).Location);
            foreach (var url in new[] { "/Admin/save", "/Admin/Update", "/Mobile/save" })
                Assert.Equal("/User/newLogin", Add(url, "Admy", "AD0", 900, 9, ".png", visitor).Location);
            var admin = Admin();
            Assert.Contains("name=\"file\"", app.Get(admin, "/Admin/AddMobile").Body);
            Assert.Contains("name=\"m\"", app.Get(admin, "/Admin/deleteMobile").Body);
            Assert.Contains("name=\"m\"", app.Get(admin, "/Admin/up").Body);
            // A saved phone redirects back to the upload page and its image file lands under
            // images in the app folder.
            Assert.Equal("/Mobile/uploadMobile", Add("/Admin/save", "Admy", "AD1", 900, 9).Location);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "images", "AD1.png")));
            // This delete comes from the visitor, and AD1 is still read below with price 900, so
            // it must not remove the phone.
            app.Post(visitor, "/Admin/Delete", "n", "Admy", "m", "AD1");
            // An .aspx upload is turned back to the add page and no file is written.
            Assert.Equal("/Admin/AddMobile", Add("/Admin/save", "Admy", "AD3", 900, 9, ".aspx").Location);
            Assert.False(File.Exists(Path.Combine(app.AppDir, "images", "AD3.aspx")));
            Assert.Contains("name=\"file\"", app.Get(admin, "/Mobile/uploadMobile").Body);
            Add("/Mobile/save", "Admy", "AD2", 900, 9);
            Assert.Contains("Admy AD2", app.Get(admin, "/Admin/Index1").Body);
            Assert.Contains("value=\"900\"", app.Get(admin, "/Admin/updateMobile?n=Admy&m=AD1").Body);
            // Updating AD1 to 950 must show in the brand listing as "Admy AD1, 950".
            Assert.Equal("/Admin/AddMobile", Add("/Admin/Update", "Admy", "AD1", 950, 9).Location);
            var brand = app.Get(admin, "/Mobile/SearchByBrands?u=Admy").Body;
            Assert.Contains("Admy AD1, 950", brand);
            Assert.DoesNotContain("AD0", brand);
            // A freshly logged-in admin deletes AD2, and the list read with the first admin client
            // no longer shows it.
            app.Post(Admin(), "/Admin/Delete", "n", "Admy", "m", "AD2");
            Assert.DoesNotContain("AD2", app.Get(admin, "/Admin/Index1").Body);
        }

        [Fact]
        public void FirstVisitorGetsContactUsAndAboutUs()
        {
            // Each page is read by its own new client, with no login and no earlier request.
            Assert.Contains("<h1>Contact us</h1>", app.Get(app.Client(), "/User/contactUs").Body);
            Assert.Contains("<h1>About us</h1>", app.Get(app.Client(), "/User/aboutUs").Body);
        }
    }
}
