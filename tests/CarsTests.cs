/*
 * End-to-end tests that drive the running program over HTTP through the shared AppFixture. They
 * check redirect targets, "true"/"false" bodies, JSON text and files written under images in the
 * copy. All of them share one server and database whose content carries over between tests in any
 * order, so most make new user and car names with NewName and assert only about records they
 * create. GetOfferGivesTheNewestOfferOrNone instead empties the specialOffers table directly.
 * SignUp and LogIn each fetch a fresh anti-forgery token with the same client before posting;
 * Customer and Admin return a client left logged in, and AddCar adds a car through the admin form
 * and looks its id up by model.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Xunit;

namespace EAD_Project.Tests
{
    [Collection("app")]
    public class CarsTests
    {
        /// <summary>
        /// Saved by two tests; CustomerSearchesBooksWritesAndDeletes saves it again before reading
        /// it back, so it does not depend on which test ran first.
        /// </summary>
        private const string Offer = "Ten percent off";
        private readonly AppFixture app;

        public CarsTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// A letter plus the first 10 hex digits of a new Guid, such as c3f9a01b2c4, 11 characters
        /// in all, so names made by different tests do not clash on the shared database.
        /// </summary>
        private static string NewName()
        {
            return "c" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// Every account gets the password pw; passing country "" leaves one field empty, which
        /// SaveRefusedWithAFieldMissing expects to be refused.
        /// </summary>
        private Reply SignUp(HttpClient c, string name, string country = "PK")
        {
            return app.Post(c, "/Home/save", "__RequestVerificationToken", app.Token(c, "/Home/SignUp"), "name", name, "pass", "pw",
                "phone", "0300", "email", "e@x.pk", "city", "Lahore", "country", country);
        }

        /// <summary>
        /// The log-in form uses Name and password, not the sign-up form's name and pass, and takes
        /// its token from the sign-up page.
        /// </summary>
        private Reply LogIn(HttpClient c, string name, string pass)
        {
            app.Get(c, "/Home/Index");
            return app.Post(c, "/Home/verify", "__RequestVerificationToken", app.Token(c, "/Home/SignUp"), "Name", name, "password", pass);
        }

        private HttpClient Customer(string name)
        {
            var c = app.Client();
            SignUp(c, name);
            LogIn(c, name, "pw");
            return c;
        }

        /// <summary>
        /// The sign-up result is not checked, so a sign-up refused because admin already exists
        /// does no harm as long as the log-in with pw succeeds.
        /// </summary>
        private HttpClient Admin()
        {
            var c = app.Client();
            SignUp(c, "admin");
            LogIn(c, "admin", "pw");
            return c;
        }

        // Adds a car of a new model through Admin/addCar (an image or none) and answers its id.
        private string AddCar(HttpClient admin, string model, string image)
        {
            var form = new MultipartFormDataContent();
            string[] fields = { "make", "Honda", "model", model, "year", "2018", "power", "1800", "price", "7000" };
            for (int i = 0; i < fields.Length; i += 2) form.Add(new StringContent(fields[i + 1]), fields[i]);
            var file = new ByteArrayContent(image == "" ? new byte[0] : new byte[] { 1, 2, 3 });
            file.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"image\"", FileName = "\"" + image + "\"" };
            form.Add(file);
            Assert.Equal("/Admin/AddCar", app.Post(admin, "/Admin/addCar", form).Location);
            return Regex.Match(app.Get(admin, "/User/SearchACar?model=" + model).Body, "\"Id\":(\\d+)").Groups[1].Value;
        }

        /// <summary>
        /// GetStatus answers "true" while a name is free and "false" once it is taken; a sign-up
        /// that succeeds redirects to "/".
        /// </summary>
        [Fact]
        public void SignUpStoresTheUserAndTakesTheName()
        {
            var c = app.Client();
            var name = NewName();
            Assert.Equal("true", app.Get(c, "/Home/GetStatus?u=" + name).Body);
            Assert.Equal("/", SignUp(c, name).Location);
            Assert.Equal("false", app.Get(c, "/Home/GetStatus?u=" + name).Body);
        }

        /// <summary>
        /// With country empty nothing may be stored, so the name must still read as free; the
        /// sign-up reply itself is not checked.
        /// </summary>
        [Fact]
        public void SaveRefusedWithAFieldMissing()
        {
            var c = app.Client();
            var name = NewName();
            SignUp(c, name, country: "");
            Assert.Equal("true", app.Get(c, "/Home/GetStatus?u=" + name).Body);
        }

        /// <summary>
        /// Each log-in uses a new client so no session carries over. Admin goes to /Admin, a
        /// customer to /User/SearchCar, and a wrong password or an empty name back to "/".
        /// </summary>
        [Fact]
        public void LogInSendsAdminToAdminCustomerToUserOthersHome()
        {
            var c = app.Client();
            var name = NewName();
            SignUp(c, name);
            SignUp(c, "admin");
            Assert.Equal("/Admin", LogIn(app.Client(), "admin", "pw").Location);
            Assert.Equal("/User/SearchCar", LogIn(app.Client(), name, "pw").Location);
            Assert.Equal("/", LogIn(app.Client(), name, "wrong").Location);
            Assert.Equal("/", LogIn(app.Client(), "", "").Location);
        }

        [Fact]
        public void AdminAddsCarsBannerOfferAndSeesCustomers()
        {
            var admin = Admin();
            foreach (var screen in new[] { "Index", "AddCar", "AddBanner", "AddSpecialOffer", "UpdateCar", "DeleteCar", "ViewBooking", "ViewKeyCustomers", "ViewMonthly" })
            {
                Assert.Contains("<h1>", app.Get(admin, "/Admin/" + screen).Body);
            }
            var image = NewName() + ".png";
            var model = NewName();
            // The uploaded file must be kept under its own name in the copy's images folder, and
            // SearchACar must show that name.
            AddCar(admin, model, image);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "images", image)));
            Assert.Contains(image, app.Get(admin, "/User/SearchACar?model=" + model).Body);
            var bare = NewName();
            // A car added without an image is shown with pic1.jpg.
            AddCar(admin, bare, "");
            Assert.Contains("pic1.jpg", app.Get(admin, "/User/SearchACar?model=" + bare).Body);
            // A .aspx file name must be refused outright: no car is found by its model, so AddCar
            // answers "", and no file is written.
            Assert.Equal("", AddCar(admin, NewName(), "car.aspx"));
            Assert.False(File.Exists(Path.Combine(app.AppDir, "images", "car.aspx")));
            // Civic is never added by these tests, so this check and the Mehran one below rely on
            // model data the program provides itself.
            Assert.Contains("Civic", app.Get(admin, "/Admin/getModel?u=2").Body);

            var banner = new MultipartFormDataContent();
            var bannerName = NewName() + ".jpg";
            // This Add overload sets the part name banner and the file name. A .jpg must be saved
            // under images, while the .aspx below gets the same redirect but no file.
            banner.Add(new ByteArrayContent(new byte[] { 1 }), "banner", bannerName);
            Assert.Equal("/Admin/AddBanner", app.Post(admin, "/Admin/banner", banner).Location);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "images", bannerName)));
            var script = new MultipartFormDataContent();
            script.Add(new ByteArrayContent(new byte[] { 1 }), "banner", "b.aspx");
            Assert.Equal("/Admin/AddBanner", app.Post(admin, "/Admin/banner", script).Location);
            Assert.False(File.Exists(Path.Combine(app.AppDir, "images", "b.aspx")));
            Assert.Equal("true", app.Get(admin, "/Admin/saveOffer?u=" + Offer).Body);

            var name = NewName();
            var customer = Customer(name);
            // The new customer books this car once, so getBookings must list its carID and
            // getUsers must count one booking for that user.
            var cid = AddCar(admin, NewName(), "");
            Assert.Equal("true", app.Get(customer, "/User/BookCar?cid=" + cid).Body);
            Assert.Contains("\"carID\":" + cid, app.Get(admin, "/Admin/getBookings").Body);
            // Finds the customer's id in getAllUsers, relying on Id being written directly before
            // Name in each user's JSON.
            var uid = Regex.Match(app.Get(admin, "/Admin/getAllUsers").Body, "\"Id\":(\\d+),\"Name\":\"" + name).Groups[1].Value;
            Assert.Contains("\"bookings\":1", app.Get(admin, "/Admin/getUsers?u=" + uid).Body);
        }

        [Fact]
        public void GetOfferGivesTheNewestOfferOrNone()
        {
            var c = app.Client();
            // Emptied straight through sqlite3, so with no offer GetOffer must still answer 200
            // with an empty body. This also removes offers saved by other tests.
            app.Sql("Database1Entities", "delete from specialOffers");
            var none = app.Get(c, "/User/GetOffer");
            Assert.Equal(System.Net.HttpStatusCode.OK, none.Status);
            Assert.Equal("", none.Body);
            // A client that has not logged in gets "false", and nothing is stored.
            Assert.Equal("false", app.Get(c, "/Admin/saveOffer?u=first").Body);
            Assert.Equal("", app.Get(c, "/User/GetOffer").Body);
            var admin = Admin();
            // These replies are not checked; only that the later of the two offers is the one
            // GetOffer returns.
            app.Get(admin, "/Admin/saveOffer?u=first");
            app.Get(admin, "/Admin/saveOffer?u=second");
            Assert.Contains("\"offer\":\"second\"", app.Get(c, "/User/GetOffer").Body);
        }

        [Fact]
        public void SaveUpdateKeepsAFieldLeftEmpty()
        {
            var admin = Admin();
            var cid = AddCar(admin, NewName(), "");
            // A customer's update must be refused with "false".
            Assert.Equal("false", app.Post(Customer(NewName()), "/Admin/SaveUpdate", "id", cid, "power", "1").Body);
            // Empty fields must keep the stored values: only power changes, from 1800 to 2000,
            // while make stays Honda and price 7000. getCars writes power and price as strings.
            Assert.Equal("true", app.Post(admin, "/Admin/SaveUpdate", "id", cid, "make", "", "model", "", "year", "", "power", "2000", "price", "").Body);
            var car = app.Get(admin, "/Admin/getCars?u=" + cid).Body;
            Assert.Contains("\"make\":\"Honda\"", car);
            Assert.Contains("\"power\":\"2000\"", car);
            Assert.Contains("\"price\":\"7000\"", car);
        }

        [Fact]
        public void CustomerSearchesBooksWritesAndDeletes()
        {
            var admin = Admin();
            app.Get(admin, "/Admin/saveOffer?u=" + Offer);
            var model = NewName();
            var cid = AddCar(admin, model, "");
            var c = Customer(NewName());
            foreach (var screen in new[] { "SearchCar", "BookingDetails", "CancelBooking", "Contact", "specialOffer" })
            {
                Assert.Contains("<h1>", app.Get(c, "/User/" + screen).Body);
            }
            Assert.Contains(model, app.Get(c, "/User/GetAll").Body);
            Assert.Contains(model, app.Get(c, "/User/GetACar?cid=" + cid).Body);
            Assert.Contains("Mehran", app.Get(c, "/User/getModel?u=3").Body);
            Assert.Equal("true", app.Get(c, "/User/BookCar?cid=" + cid).Body);
            Assert.Contains(model, app.Get(c, "/User/getBookings").Body);
            Assert.Contains(Offer, app.Get(c, "/User/GetOffer").Body);
            var msg = NewName();
            Assert.Equal("true", app.Get(c, "/User/SendMsg?u=" + msg).Body);
            Assert.Contains(msg, app.Get(admin, "/Admin/ViewSuggestion").Body);

            var gone = NewName();
            var gid = AddCar(admin, gone, "");
            // A customer cannot delete a car, and the car stays listed. The admin, calling the
            // same /User/DeleteCar, can, and the car leaves GetAll.
            Assert.Equal("false", app.Get(c, "/User/DeleteCar?cid=" + gid).Body);
            Assert.Contains(gone, app.Get(c, "/User/GetAll").Body);
            Assert.Equal("true", app.Get(admin, "/User/DeleteCar?cid=" + gid).Body);
            Assert.DoesNotContain(gone, app.Get(c, "/User/GetAll").Body);
        }

        [Fact]
        public void ThirdBookingRefusedAndCancelLowersTheCount()
        {
            var admin = Admin();
            var cid = AddCar(admin, NewName(), "");
            var c = Customer(NewName());
            Assert.Equal("true", app.Get(c, "/User/BookCar?cid=" + cid).Body);
            Assert.Equal("true", app.Get(c, "/User/BookCar?cid=" + cid).Body);
            Assert.Equal("false", app.Get(c, "/User/BookCar?cid=" + cid).Body);
            Assert.Equal("true", app.Get(c, "/User/CancelBookCar?cid=" + cid).Body);
            Assert.Equal("true", app.Get(c, "/User/BookCar?cid=" + cid).Body);
        }

        [Fact]
        public void VisitorAndCustomerSentHome()
        {
            // A visitor who has only seen the home page, and then a customer, must be redirected
            // to "/" from pages they may not open.
            var visitor = app.Client();
            app.Get(visitor, "/Home/Index");
            Assert.Equal("/", app.Get(visitor, "/User/SearchCar").Location);
            Assert.Equal("/", app.Get(visitor, "/Admin/Index").Location);
            var customer = Customer(NewName());
            Assert.Equal("/", app.Get(customer, "/Admin/AddCar").Location);
            Assert.Equal("/", app.Get(customer, "/Admin/ViewSuggestion").Location);
            foreach (var post in new[] { "addCar", "banner" })
            {
                // The collection initializer calls Add(content, "image", "v.png"), and a new form
                // is built for each post. v.png must be absent afterwards, showing neither refused
                // upload was saved.
                var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1 }), "image", "v.png" } };
                Assert.Equal("/", app.Post(customer, "/Admin/" + post, form).Location);
            }
            Assert.False(File.Exists(Path.Combine(app.AppDir, "images", "v.png")));
            // Admin JSON endpoints answer a customer with the body "false" rather than a redirect.
            foreach (var json in new[] { "getAllUsers", "getUsers?u=1", "getBookings" })
                Assert.Equal("false", app.Get(customer, "/Admin/" + json).Body);
        }
    }
}
