/*
 * Checks that the home, about and contact pages each answer with their own heading, using a fresh
 * client from the same shared "app" collection as the phone-shop tests.
 */
using Xunit;

namespace EAD_Project.Tests
{
    [Collection("app")]
    public class StartTests
    {
        private readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void HomeAboutAndContactPagesAnswer()
        {
            var client = app.Client();
            Assert.Contains("<h1>Home</h1>", app.Get(client, "/").Body);
            Assert.Contains("<h1>About</h1>", app.Get(client, "/About/Index").Body);
            Assert.Contains("<h1>Contact</h1>", app.Get(client, "/Contact/Index").Body);
        }
    }
}
