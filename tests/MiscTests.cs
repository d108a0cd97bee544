/*
 * Covers four smaller parts of the app: a shop's manager and customer screens, a question board,
 * user sign-up with interests, and school admin actions made without a session. Tests drive pages
 * over HTTP and read stored rows through AppFixture.Sql, which returns a row's columns joined by
 * "|", as in "zen|70|1". The school admin test inserts its own user, teacher and student rows. It
 * then shows that the session-guarded actions redirect to /Home/Login and leave those rows as they
 * were.
 */
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace EAD_Project.Tests
{
    [Collection("app")]
    public class MiscTests
    {
        private readonly AppFixture app;

        public MiscTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// image is a suffix appended to the product name to form the file name. For example,
        /// "mgr1" with ".aspx" gives mgr1.aspx, which Manager/add refuses by redirecting to
        /// Addproduct1.
        /// </summary>
        private Reply AddProduct(HttpClient c, string name, string type, string image = ".png")
        {
            var form = new MultipartFormDataContent { { new StringContent(name), "name" }, { new StringContent("acme"), "brand" },
                { new StringContent("50"), "price" }, { new StringContent("3"), "quantity" }, { new StringContent(type), "type" },
                { new ByteArrayContent(new byte[] { 1, 2 }), "file", name + image } };
            return app.Post(c, "/Manager/add", form);
        }

        [Fact]
        public void ManagerAddsChangesRemovesAndListsProducts()
        {
            var c = app.Client();
            Assert.Contains("name=\"quantity\"", app.Get(c, "/Manager/Addproduct1").Body);
            Assert.Equal("/Manager/Addproduct1", AddProduct(c, "mgr1", "tv", ".aspx").Location);
            Assert.False(File.Exists(Path.Combine(app.AppDir, "Files", "mgr1.aspx")));
            // An accepted add answers a page containing Done rather than a redirect, and saves the
            // file under Files.
            Assert.Contains("Done", AddProduct(c, "mgr1", "tv").Body);
            Assert.True(File.Exists(Path.Combine(app.AppDir, "Files", "mgr1.png")));
            Assert.Contains("<td>mgr1</td><td>acme</td><td>50</td>", app.Get(c, "/Manager/view").Body);
            Assert.Contains("value=\"acme\"", app.Get(c, "/Manager/changeproduct?name=mgr1").Body);
            // The update's reply is not checked; the stored brand, price and quantity are read
            // back from the products table instead.
            app.Post(c, "/Manager/update", "name", "mgr1", "brand", "zen", "price", "70", "quantity", "1");
            Assert.Equal("zen|70|1", app.Sql("Database2Entities4", "select brand, price, quantity from products where name = 'mgr1'"));
            Assert.Contains("Remove mgr1?", app.Get(c, "/Manager/remove?name=mgr1").Body);
            app.Post(c, "/Manager/delete", "name", "mgr1");
            Assert.DoesNotContain("mgr1", app.Get(c, "/Manager/view").Body);
        }

        [Fact]
        public void CustomerViewsSearchesAndAddsToCart()
        {
            var c = app.Client();
            AddProduct(c, "cus1", "radio");
            // Customer/view filters the listing by the posted type.
            Assert.Contains("<td>cus1</td>", app.Post(c, "/Customer/view", "type", "radio").Body);
            Assert.DoesNotContain("cus1", app.Post(c, "/Customer/view", "type", "other").Body);
            Assert.Contains("\"name\":\"cus1\"", app.Get(c, "/Customer/searchAjax?us=radio").Body);
            string detail = app.Get(c, "/Customer/detail1?name=bob").Body;
            Assert.Contains("name=\"n\" value=\"bob\"", detail);
            Assert.Contains("name=\"pn\"", detail);
            // addCart answers the product name as a JSON string and stores a cart row with the
            // user, the price and quantity 1.
            Assert.Equal("\"cus1\"", app.Get(c, "/Customer/addCart?n=bob&pn=cus1&p=50").Body);
            Assert.Equal("bob|50|1", app.Sql("Database2Entities4", "select uName, price, quantity from carts where product = 'cus1'"));
        }

        [Fact]
        public void QuestionIsAddedListedAndDeleted()
        {
            var c = app.Client();
            Assert.Contains("name=\"catag\"", app.Get(c, "/Question/Index").Body);
            Assert.Equal("/Home/Login", app.Post(c, "/Question/quest_add", "quest", "Why q1", "catag", "cat", "User", "ann").Location);
            string list = app.Get(c, "/Home/Login").Body;
            Assert.Contains("<td>Why q1</td><td>cat</td><td>ann</td>", list);
            // The lazy .*? takes the first Delete_ques link after "Why q1", which gives that
            // question's numeric id.
            string id = Regex.Match(list, @"Why q1.*?Delete_ques\?u=(\d+)").Groups[1].Value;
            Assert.Equal("/Home/Login", app.Get(c, "/Question/Delete_ques?u=" + id).Location);
            Assert.DoesNotContain("Why q1", app.Get(c, "/Home/Login").Body);
        }

        [Fact]
        public void QuestionPagesAnswer()
        {
            var c = app.Client();
            app.Post(c, "/Question/quest_add", "quest", "Mine q2", "catag", "c", "User", "demo_user");
            app.Post(c, "/Question/quest_add", "quest", "Other q3", "catag", "c", "User", "ann");
            // opquest lists demo_user's questions but not another user's.
            string mine = app.Get(c, "/Home/opquest").Body;
            Assert.Contains("Mine q2", mine);
            Assert.DoesNotContain("Other q3", mine);
            Assert.Contains("<h1>Answers</h1>", app.Get(c, "/Home/quesans").Body);
            Assert.Contains("<h1>Notifications</h1>", app.Get(c, "/Home/Noti").Body);
            Assert.Contains("<h1>Profile</h1>", app.Get(c, "/Home/profile").Body);
            Assert.Equal("true", app.Get(c, "/Home/CheckUserName?UserName=x").Body);
        }

        [Fact]
        public void UserSignsUpAndInterestsAreStoredAsZeroOrOne()
        {
            var c = app.Client();
            Assert.Equal("false", app.Get(c, "/User/checking_user?UserName=zed").Body);
            string form = app.Post(c, "/User/Create", "Username", "zed", "Name", "Zed", "Email", "z@x", "Password", "pw").Body;
            Assert.Contains("name=\"Username\" value=\"zed\"", form);
            Assert.Equal("true", app.Get(c, "/User/checking_user?UserName=zed").Body);
            // An interest is stored as 1 only when its field carries the matching valueN. text2
            // sent as "other" and the unsent fourth interest both store 0, giving 1|0|1|0.
            app.Post(c, "/User/Save_intrest", "Username", "zed", "text1", "value1", "text2", "other", "text3", "value3");
            Assert.Equal("1|0|1|0", app.Sql("Database1Entities4", "select Sports, Movies, Studies, CSharp from Interests where Username = 'zed'"));
        }

        [Fact]
        public void SchoolAdminActionsWithoutSession()
        {
            var c = app.Client();
            Assert.Equal("/Home/Login", app.Get(c, "/Admin/AdminHomePage").Location);
            Assert.Contains("name=\"password\"", app.Get(c, "/Home/Login").Body);
            // Inserts only the columns the checks need, straight into the school database.
            app.Sql("CMSDataBaseEntities4", "insert into Users (userId, password) values ('adm1', 'old');"
                + "insert into teachers (teacher_id, dateOfBirth, teacher_joining_date, teacher_salary, teacher_contact) values (7, '1980-01-01 00:00:00', '2010-01-01 00:00:00', 1, 2);"
                + "insert into students (student_id, dateOfBirth, phone, fee) values ('st1', '2000-01-01 00:00:00', 1, 2);");
            Assert.Equal("true", app.Get(c, "/Admin/CheckUserName?userId=adm1").Body);
            Assert.Equal("false", app.Get(c, "/Admin/CheckUserName?userId=none").Body);
            // AdminCheckReceiver answers the opposite of CheckUserName: "false" for an existing
            // user id and "true" for an unknown one.
            Assert.Equal("false", app.Get(c, "/Admin/AdminCheckReceiver?receiver=adm1").Body);
            Assert.Equal("true", app.Get(c, "/Admin/AdminCheckReceiver?receiver=none").Body);
            // the changes of an admin's own data need the admin's session, which nothing here sets
            app.Post(c, "/Admin/AdminUpdateProfileNow", "id", "adm1", "adminName", "Bee", "adminAddress", "st", "branch", "north", "phone", "9");
            Assert.Equal("/Home/Login", app.Get(c, "/Admin/AdminChangePasswordNow?id=adm1&oldPassword=old&newPassword=n&conPassword=n").Location);
            Assert.Equal("old|", app.Sql("CMSDataBaseEntities4", "select password, name from Users where userId = 'adm1'"));
            Assert.Equal("/Home/Login", app.Get(c, "/Admin/AdminDeleteTeacherNow?id=7").Location);
            Assert.Equal("/Home/Login", app.Get(c, "/Admin/AdminDeleteStudentNow?id=st1").Location);
            // Both the teacher and the student rows are still there, one of each.
            Assert.Equal("1|1", app.Sql("CMSDataBaseEntities4", "select (select count(*) from teachers where teacher_id = 7), (select count(*) from students where student_id = 'st1')"));
        }
    }
}
