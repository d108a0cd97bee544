/*
 * Covers the film site. It tests sign-up and sign-in, whose result codes come back as JSON
 * strings, and the session that Account/Login follows afterwards. It also tests listing and
 * searching films, and the admin screens that add, update and delete films with an uploaded poster
 * and draw a chart of three film types. SaveFilm posts the form that AddMovie1 and UpdateMovie1
 * both read. Several tests rely on films already in the database, such as Die Hard, Toy Story and
 * The Ring, which no test adds. The graph test temporarily rewrites every MovieType through
 * AppFixture.Sql and then restores it.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace EAD_Project.Tests
{
    [Collection("app")]
    public class FilmsTests
    {
        private readonly AppFixture app;

        public FilmsTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// The tests use Name to pick the film: an update with an existing name changes that film.
        /// A three-byte file is always sent under the given file name.
        /// </summary>
        private Reply SaveFilm(HttpClient client, string action, string name, string type, string description, string image)
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(name), "Name");
            form.Add(new StringContent(type), "MovieType");
            form.Add(new StringContent(description), "Description");
            form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", image);
            return app.Post(client, "/Admin/" + action, form);
        }

        [Fact]
        public void SignUpStoresANewUserAndValidateFindsIt()
        {
            var c = app.Client();
            Assert.Contains("name=\"UserName\"", app.Get(c, "/Account/SignUp").Body);
            // validate1 answers "true" once a user with that name exists.
            Assert.Equal("false", app.Get(c, "/Account/validate1?name=signup1").Body);
            // "0" means the user was stored, and "-1" that the user name is taken. The bodies are
            // JSON strings, hence the quotes.
            Assert.Equal("\"0\"", app.Post(c, "/Account/CheckFieldsSignUp", "Name", "N", "UserName", "signup1", "Email", "e@x", "Password", "p").Body);
            Assert.Equal("true", app.Get(c, "/Account/validate1?name=signup1").Body);
            Assert.Equal("\"-1\"", app.Post(c, "/Account/CheckFieldsSignUp", "Name", "M", "UserName", "signup1", "Email", "f@x", "Password", "q").Body);
        }

        [Fact]
        public void SignUpNamesTheFirstEmptyField()
        {
            var c = app.Client();
            string[] v = { "n", "u", "e", "p" };
            string[] names = { "Name", "UserName", "Email", "Password" };
            for (int i = 0; i < 4; i++)
            {
                // Builds the four name/value pairs with only field i left empty. For i = 1 that is
                // Name=n, UserName="", Email=e, Password=p, which must answer "2", so codes 1 to 4
                // name the empty field in form order.
                var f = names.SelectMany((n, j) => new[] { n, j == i ? "" : v[j] }).ToArray();
                Assert.Equal("\"" + (i + 1) + "\"", app.Post(c, "/Account/CheckFieldsSignUp", f).Body);
            }
            // With every field empty the answer is "5", not "1".
            Assert.Equal("\"5\"", app.Post(c, "/Account/CheckFieldsSignUp", "Name", "", "UserName", "", "Email", "", "Password", "").Body);
        }

        [Fact]
        public void SignInThenLoginFollowsTheSessionAndLogoutClearsIt()
        {
            var c = app.Client();
            app.Post(c, "/Account/CheckFieldsSignUp", "Name", "N", "UserName", "signin1", "Email", "e@x", "Password", "pw");
            Assert.Contains("action=\"/Account/CheckFieldsSignIn\"", app.Get(c, "/Account/Login").Body);
            // A user's sign-in answers "-1". The same client then carries the session, so Login
            // redirects to /Home/Movies. After Logout, Login shows its form again without any
            // redirect.
            Assert.Equal("\"-1\"", app.Post(c, "/Account/CheckFieldsSignIn", "UserName", "signin1", "Password", "pw").Body);
            Assert.Equal("/Home/Movies", app.Get(c, "/Account/Login").Location);
            Assert.Equal("/Account/Login", app.Get(c, "/Account/Logout").Location);
            Assert.Null(app.Get(c, "/Account/Login").Location);
            // The admin credentials answer "-2", and Login then redirects to the admin film list.
            Assert.Equal("\"-2\"", app.Post(c, "/Account/CheckFieldsSignIn", "UserName", "admin", "Password", "admin").Body);
            Assert.Equal("/Admin/AMovies", app.Get(c, "/Account/Login").Location);
        }

        [Fact]
        public void SignInCodes()
        {
            var c = app.Client();
            // "0" means an unknown user or a wrong password, "1" an empty user name, "2" an empty
            // password, and "3" both empty.
            Assert.Equal("\"0\"", app.Post(c, "/Account/CheckFieldsSignIn", "UserName", "nobody", "Password", "x").Body);
            Assert.Equal("\"1\"", app.Post(c, "/Account/CheckFieldsSignIn", "UserName", "", "Password", "x").Body);
            Assert.Equal("\"2\"", app.Post(c, "/Account/CheckFieldsSignIn", "UserName", "nobody", "Password", "").Body);
            Assert.Equal("\"3\"", app.Post(c, "/Account/CheckFieldsSignIn", "UserName", "", "Password", "").Body);
        }

        [Fact]
        public void ShowingAndSearchFindTheFilms()
        {
            var c = app.Client();
            Assert.Contains("<td>Die Hard</td>", app.Get(c, "/Account/Showing").Body);
            Assert.Contains("name=\"name1\"", app.Get(c, "/Account/Search").Body);
            var found = app.Get(c, "/Account/search_movies1?name1=Toy").Body;
            Assert.Contains("<td>Toy Story</td>", found);
            Assert.DoesNotContain("Die Hard", found);
            // Search_Movies returns a JSON array of matching names, each followed by a comma.
            Assert.Equal("[\"Die Hard,\"]", app.Get(c, "/Account/Search_Movies?Name=Die").Body);
        }

        [Fact]
        public void AccountAdminUsesTheAdminMaster()
        {
            var body = app.Get(app.Client(), "/Account/Admin").Body;
            Assert.Contains("<h1>Film admin</h1>", body);
            Assert.Contains("href=\"/Admin/AMovies\"", body);
        }

        [Fact]
        public void FilmAdminScreensAnswer()
        {
            var c = app.Client();
            Assert.Contains("<td>The Ring</td>", app.Get(c, "/Admin/AMovies").Body);
            foreach (var s in new[] { "AddMovie", "AddMovie1" })
                Assert.Contains("action=\"/Admin/AddMovie1\"", app.Get(c, "/Admin/" + s).Body);
            foreach (var s in new[] { "UpdateMovie", "UpdateMovie1" })
                Assert.Contains("action=\"/Admin/UpdateMovie1\"", app.Get(c, "/Admin/" + s).Body);
            Assert.Contains("action=\"/Admin/DeleteMovie1\"", app.Get(c, "/Admin/DeleteMovie").Body);
            Assert.Equal("/Account/Login", app.Get(c, "/Admin/Logout").Location);
        }

        [Fact]
        public void AddUpdateAndDeleteAFilm()
        {
            var c = app.Client();
            // A .aspx poster is refused: the reply redirects back to AddMovie1 and no file is
            // written under Content/Movies.
            Assert.Equal("/Admin/AddMovie1", SaveFilm(c, "AddMovie1", "Alien", "Horror", "Space", "alien.aspx").Location);
            Assert.False(File.Exists(Path.Combine(app.AppDir, "Content", "Movies", "alien.aspx")));
            Assert.Equal("/Admin/AMovies", SaveFilm(c, "AddMovie1", "Alien", "Horror", "Space", "alien.png").Location);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "Content", "Movies", "alien.png")));
            // The admin list shows the name, the poster path under /Content/Movies and the
            // description in adjacent cells.
            Assert.Contains("<td>Alien</td><td>/Content/Movies/alien.png</td><td>Space</td>", app.Get(c, "/Admin/AMovies").Body);
            // Updating by the same name replaces the poster path and the description.
            Assert.Equal("/Admin/AMovies", SaveFilm(c, "UpdateMovie1", "Alien", "Action", "Ship", "alien2.png").Location);
            Assert.Contains("<td>Alien</td><td>/Content/Movies/alien2.png</td><td>Ship</td>", app.Get(c, "/Admin/AMovies").Body);
            Assert.Equal("/Admin/AMovies", app.Post(c, "/Admin/DeleteMovie1", "Name", "Alien").Location);
            Assert.DoesNotContain("Alien", app.Get(c, "/Admin/AMovies").Body);
        }

        [Fact]
        public void UpdateAndDeleteOfAMissingFilmChangeNothing()
        {
            var c = app.Client();
            var before = app.Get(c, "/Admin/AMovies").Body;
            // Updating or deleting a name that is not stored still redirects to AMovies, and the
            // list stays identical to the one read before.
            Assert.Equal("/Admin/AMovies", SaveFilm(c, "UpdateMovie1", "Nowhere", "Horror", "x", "nowhere.png").Location);
            Assert.Equal("/Admin/AMovies", app.Post(c, "/Admin/DeleteMovie1", "Name", "Nowhere").Location);
            Assert.Equal(before, app.Get(c, "/Admin/AMovies").Body);
        }

        [Fact]
        public void GraphDegreesAddTo360()
        {
            var c = app.Client();
            // 1 horror, 3 action, 3 animated: the shares round to 51 + 154 + 154 = 359 degrees, and Graphs_1 makes up the 360
            foreach (var f in new[] { "Action:g1", "Action:g2", "Animated:g3" })
                SaveFilm(c, "AddMovie1", f.Split(':')[1], f.Split(':')[0], "", "g.png");
            var body = app.Get(c, "/Admin/Graphs_1").Body;
            // The three films are deleted right after the chart is read and before the asserts, so
            // that a failing assert does not leave them behind for other tests.
            foreach (var n in new[] { "g1", "g2", "g3" }) app.Post(c, "/Admin/DeleteMovie1", "Name", n);
            // Collects the number inside every span that has an id; there must be three, one per
            // film type.
            var d = Regex.Matches(body, "<span id=\"\\w+\">(\\d+)</span>").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(3, d.Count);
            Assert.Equal(360, d.Sum());
            // with no film of the three types every share is 0
            app.Sql("Database1Entities3", "UPDATE Movie1 SET MovieType = '_' || MovieType");
            var none = app.Get(c, "/Admin/Graphs_1");
            app.Sql("Database1Entities3", "UPDATE Movie1 SET MovieType = substr(MovieType, 2)");
            Assert.Equal(3, Regex.Matches(none.Body, "<span id=\"\\w+\">0</span>").Count);
        }

        [Fact]
        public void HomeFilmPagesAnswer()
        {
            var c = app.Client();
            // Each home page is recognised by one element it must contain.
            Assert.Contains("href=\"/Account/Admin\"", app.Get(c, "/Home/AdminSide").Body);
            Assert.Contains("<h1>About the films</h1>", app.Get(c, "/Home/About").Body);
            Assert.Contains("href=\"/Account/Showing\"", app.Get(c, "/Home/Movies").Body);
            Assert.Contains("name=\"TextArea\"", app.Get(c, "/Home/Contact").Body);
        }
    }
}
