using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: staying logged in between starts (cached credentials and cookie, silent log in
    /// again, the session refresh) and logging out.
    /// </summary>
    public class SessionTests : IClassFixture<BackendServer>
    {
        private static readonly string[] Seller = LoginTests.Login("sam.seller@example.com", "Seller-Pass-1");

        private readonly BackendServer _backend;

        public SessionTests(BackendServer backend)
        {
            _backend = backend;
        }

        private static string Log(App app) => LoginTests.Read(Path.Combine(app.DataFolder, "dranono.log"));

        [Fact]
        public void SecondStart_ComesUpLoggedIn_AndRefreshesTheSession()
        {
            using var app = new App(_backend.Url);
            app.Run(Seller);

            var screen = App.LastScreen(app.Run("show"));

            Assert.StartsWith("== PerformanceReportViewModel ==", screen);
            Assert.Contains("HeaderText=Hey Sam", screen);
            Assert.Equal(2, Regex.Matches(Log(app), "Session refresh successful").Count);
        }

        [Fact]
        public void RequestAfterTheSessionEnded_LogsInAgainSilently()
        {
            using var backend = new BackendServer(("SessionLifetimeMinutes", "0.05"));
            using var app = new App(backend.Url);
            app.Run(Seller);
            Thread.Sleep(3500);

            // The 401 is retried a second later, after a new log in: the screen is left to settle.
            var output = app.Run("show", "show", "show", "show");

            Assert.Contains("[loading] Retrying (Attempt 1 of 3)", output);
            Assert.StartsWith("== PerformanceReportViewModel ==", App.LastScreen(output));
            Assert.Contains("event ReauthenticationSucceeded", Log(app));
        }

        [Fact]
        public void CookieCloseToItsExpiry_IsRenewedBeforeTheRequest()
        {
            using var backend = new BackendServer(("CookieLifetimeMinutes", "5"));
            using var app = new App(backend.Url);
            app.Run(Seller);
            File.Delete(Path.Combine(app.DataFolder, "dranono.log"));

            var output = app.Run("show");

            // Five minutes left is within the ten that renew: the first request of the cached
            // log in goes after a new log in, and is not refused.
            var log = Log(app);
            Assert.StartsWith("== PerformanceReportViewModel ==", App.LastScreen(output));
            Assert.InRange(log.IndexOf("Request: POST https://www.homesales.example/api/login"), 0, log.IndexOf("Request: GET https://www.homesales.example/api/Customer/GetProfile"));
            Assert.DoesNotMatch("Unauthorized.*GetProfile", log);
        }

        [Fact]
        public void Logout_FromTheAccountPage_ShowsTheLoggedOutHome_AndANewStartStaysLoggedOut()
        {
            using var app = new App(_backend.Url);

            var screen = App.LastScreen(app.Run(Seller.Concat(new[] { "menu", "run ShowAccountDetailsCommand", "run LogoutCommand" }).ToArray()));
            var restarted = App.LastScreen(app.Run("show"));

            Assert.StartsWith("== BuyersHomeViewModel ==", screen);
            Assert.Contains("IsUserLoggedIn: False", screen);
            Assert.StartsWith("== BuyersHomeViewModel ==", restarted);
            Assert.Contains("IsUserLoggedIn: False", restarted);
        }
    }
}
