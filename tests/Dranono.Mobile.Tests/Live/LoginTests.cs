using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: log in against the back-end stand-in with the users of its data file, and the
    /// logged-in home page the stand-in's answers give.
    /// </summary>
    public class LoginTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public LoginTests(BackendServer backend)
        {
            _backend = backend;
        }

        internal static string[] Login(string email, string password) => new[]
        {
            "run NavigateToLoginCommand", $"set Username {email}", $"set Password {password}", "run LoginCommand",
        };

        [Theory]
        [InlineData("bea.buyer@example.com", "Buyer-Pass-1", "== BuyersHomeViewModel ==", "UserInitials=BB, HeaderText=Hey Bea 👋")]
        [InlineData("sam.seller@example.com", "Seller-Pass-1", "== PerformanceReportViewModel ==", "UserInitials=SS, HeaderText=Hey Sam 👋")]
        public void Login_ShowsTheBuyersOrTheSellersHome_WithTheirName(string email, string password, string home, string header)
        {
            using var app = new App(_backend.Url);

            var screen = App.LastScreen(app.Run(Login(email, password)));

            Assert.StartsWith(home, screen);
            Assert.Contains(header, screen);
        }

        [Fact]
        public void SellersHome_ShowsTheirPropertysReportAndAppointmentCards()
        {
            using var app = new App(_backend.Url);

            var screen = App.LastScreen(app.Run(Login("sam.seller@example.com", "Seller-Pass-1")));

            Assert.Contains("IsHomepage: True", screen);
            Assert.Contains("FullAddress: 12 Example Road , Birmingham, B1 1AA", screen);
            Assert.Contains("DaysOnTheMarket=21, CustomersTrackingCount=14", screen);
            Assert.Contains("HasItems=True, ShowAvailabilityPrompt=True", screen);
        }

        [Theory]
        [InlineData("sam.seller@example.com", "Buyer-Pass-1", "== LoginViewModel ==", "[alert] Username or password is invalid")]
        [InlineData("una.unvalidated@example.com", "Unvalidated-Pass-1", "== LoginViewModel ==", "[alert] Your email address must be validated before you can login.")]
        [InlineData("alex.agent@example.com", "Agent-Pass-1", "== MessageReturnViewModel ==", "MessageTitle: LPEs Unsupported")]
        public void Login_IsRefused_WithTheAppsReason(string email, string password, string screen, string reason)
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Login(email, password));

            Assert.Contains(reason, output);
            Assert.StartsWith(screen, App.LastScreen(output));
        }

        [Fact]
        public void Login_AfterAWrongPassword_WithTheRightOne_GoesHome()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Login("sam.seller@example.com", "Buyer-Pass-1").Concat(new[] { "set Password Seller-Pass-1", "run LoginCommand" }).ToArray());

            Assert.Contains("[alert] Username or password is invalid", output);
            Assert.StartsWith("== PerformanceReportViewModel ==", App.LastScreen(output));
        }

        [Fact]
        public async Task Login_WhenTheServerCannotBeReached_SaysSo()
        {
            var backend = new BackendServer();
            using var app = new App(backend.Url);
            Task<string> run;
            try
            {
                // The server goes away while the login screen is being filled in.
                run = Task.Run(() => app.Run(new[] { "run NavigateToLoginCommand", "show", "show", "show", "show" }
                    .Concat(Login("sam.seller@example.com", "Seller-Pass-1").Skip(1)).ToArray()));
                var log = Path.Combine(app.DataFolder, "dranono.log");
                for (var i = 0; i < 300 && !Read(log).Contains("Request to show: LoginViewModel"); i++)
                    Thread.Sleep(50);
            }
            finally
            {
                backend.Dispose();
            }

            var output = await run;

            Assert.Contains("[alert] An error occurred whilst connecting to the server, please check your connection and try again.", output);
            Assert.StartsWith("== LoginViewModel ==", App.LastScreen(output));
        }

        internal static string Read(string path)
        {
            if (!File.Exists(path))
                return string.Empty;
            using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
            return reader.ReadToEnd();
        }
    }
}
