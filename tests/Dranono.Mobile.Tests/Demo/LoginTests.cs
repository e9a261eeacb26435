using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode: DEMOMODE / DEMOMODE logs in the demo user with the demo services, no server.
    /// </summary>
    public class LoginTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public LoginTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void DemoLogin_ShowsTheDemoUserOnTheHomePage()
        {
            using var app = new App(_backend.Url);

            var screen = App.LastScreen(app.RunDemo());

            Assert.StartsWith("== BuyersHomeViewModel ==", screen);
            Assert.Contains("IsUserLoggedIn: True", screen);
            Assert.Contains("UserInitials: SE", screen);
        }

        [Fact]
        public void Login_WithNothingTyped_GivesTheLoginMessage()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("run NavigateToLoginCommand", "run LoginCommand");

            Assert.Contains("[alert] E-mail or password not provided!", output);
            Assert.StartsWith("== LoginViewModel ==", App.LastScreen(output));
        }

        [Fact]
        public void Logout_LeavesDemoMode_ForTheLoggedOutHomePage()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo(new[] { "menu", "run ShowAccountDetailsCommand", "run LogoutCommand", "show" }.Concat(App.DemoLogin).Append("show").ToArray());

            var loggedOut = output.Substring(output.IndexOf("$ run LogoutCommand"));
            Assert.Contains("== BuyersHomeViewModel ==\n  SearchPropertyCriteria", loggedOut);
            Assert.Contains("IsUserLoggedIn: False", loggedOut);
            Assert.DoesNotContain("not supported in demo mode", loggedOut);
            Assert.Contains("IsUserLoggedIn: True", App.LastScreen(output));
        }
    }
}
