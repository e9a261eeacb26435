using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// The stand-in with the website's staff sign-in on an HTTPS loopback port, which the
    /// configuration's UKDomain names; the app's processes trust its development certificate
    /// through SSL_CERT_FILE, as a developer's machine would.
    /// </summary>
    public sealed class DeveloperBackend : IDisposable
    {
        public DeveloperBackend()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new BackendServer(("ConfigOverrides__UKDomain", "127.0.0.1:" + port));
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", Path.Combine(AppContext.BaseDirectory, "dev-cert.pem"));
        }

        public BackendServer Server { get; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", null);
            Server.Dispose();
        }
    }

    /// <summary>
    /// Set apart from the other tests, as it sets an environment variable of the test process.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class DeveloperCollection : ICollectionFixture<DeveloperBackend>
    {
        public const string Name = "Developer tools";
    }

    /// <summary>
    /// Developer tools from About, and demo mode kept between starts.
    /// </summary>
    [Collection(DeveloperCollection.Name)]
    public class DeveloperTests
    {
        private static readonly string[] DeveloperLogin =
        {
            "run UnlockDeveloperModeCommand", "run NavigateToDeveloperModeCommand", "set Username dev.tester", "set Password Dev-Tools-Pass-1", "run LoginCommand",
        };

        private readonly DeveloperBackend _backend;

        public DeveloperTests(DeveloperBackend backend)
        {
            _backend = backend;
        }

        [Fact]
        public void DeveloperTools_OpenWithTheStaffPassword_AndTheirSettingsTakeEffect()
        {
            using var app = new App(_backend.Server.Url);

            var output = app.Run(new[] { "menu", "run ShowAboutCommand", "run UnlockDeveloperModeCommand", "run NavigateToDeveloperModeCommand", "set Username dev.tester", "set Password Wrong-Pass", "run LoginCommand" }
                .Concat(DeveloperLogin.Skip(3))
                .Concat(new[] { "run ToggleDiaryCommand", "run ToggleDemoModeCommand", "run OverrideAppConfigurationCommand", "run ViewLogCommand", "run ToggleDemoModeCommand" })
                .Concat(new[] { "run OverrideAppConfigurationCommand", "set Items[3].StringValue dev-team@homesales.example", "run OverrideConfigCommand", "back", "run ViewLogCommand", "back", "back" })
                .Concat(new[] { "run NavigateToFeedbackCommand", "Unhappy", "run NavigateToFeedbackCommand", "back" })
                .Concat(DeveloperLogin).Append("run ToggleEnvironmentCommand").ToArray());
            var restarted = app.Run(new[] { "menu", "run ShowAboutCommand" }.Concat(DeveloperLogin)
                .Concat(new[] { "run ViewFirebaseSettingsCommand", "set CrashReportsEnabled True", "run SaveChangesCommand" }).ToArray());

            Assert.Contains("ShowLoginIncorrect: True", output);
            Assert.Contains("> DevMainViewModel", output);
            Assert.Contains("[toast] EnableDiary is now: True", output);
            Assert.Contains("[alert] Error: This functionality is not supported in demo mode. [OK]", output);
            Assert.Contains("> DevOverrideConfigViewModel", output);
            Assert.Contains("[toast] Configuration updated successfully", output);
            Assert.Contains("[toast] Logs transfered and logging disabled", output);
            Assert.Contains("[opens] mailto:dev-team@homesales.example", output);
            // The alert comes again each time it is closed, until the app is ended.
            const string Restart = "[alert] QA Environment activated - Close and Restart app NOW for the changes to take effect. [OK]\n";
            Assert.EndsWith(Restart + Restart + "$ quit\n" + Restart, output);
            Assert.Contains("Version: 1.0.0 [OVERRIDE-qa]", restarted);
            Assert.Contains("QAEnvironmentEnabled: True", restarted);
            Assert.Contains("[alert] Environment updated: Environment updated. Restart app for the changes to take effect. [OK]", restarted);
        }

        [Fact]
        public void FirebaseSettings_AreSavedOnTheEnvironmentTheAppStartsWith()
        {
            using var app = new App(_backend.Server.Url);

            var output = app.Run(new[] { "menu", "run ShowAboutCommand" }.Concat(DeveloperLogin)
                .Concat(new[] { "run ViewFirebaseSettingsCommand", "set CrashReportsEnabled False", "run SaveChangesCommand" }).ToArray());

            Assert.Contains("[alert] Environment updated: Environment updated. Restart app for the changes to take effect. [OK]", output);
            Assert.Equal(0, app.ExitCode);
        }

        [Fact]
        public void TestCrash_IsReportedByTheGlobalExceptionHandler_AndEndsTheProgram()
        {
            using var app = new App(_backend.Server.Url);

            var output = app.Run(new[] { "menu", "run ShowAboutCommand" }.Concat(DeveloperLogin).Append("run CrashAppCommand").ToArray());

            Assert.Contains("> DevMainViewModel", output);
            Assert.DoesNotContain("[error]", output);
            Assert.NotEqual(0, app.ExitCode);
            Assert.Contains("GlobalExceptionHandler.HandleExceptions, Attempted to divide by zero.", File.ReadAllText(Path.Combine(app.DataFolder, "dranono.log")));
        }

        /// <summary>
        /// The demo user comes back on a new start, but the home page's startup data has no demo
        /// service: its request goes to the server without a session, which answers 401, and after
        /// the retries the home page the app picks is not one demo mode lets through.
        /// </summary>
        [Fact]
        public void DemoMode_AfterARestart_StaysLoggedInToTheDemoUser()
        {
            using var app = new App(_backend.Server.Url);
            app.RunDemo();

            var output = app.Run(Enumerable.Repeat("show", 12).ToArray());

            Assert.Contains("[loading] Retrying (Attempt 3 of 3)", output);
            Assert.Contains("[alert] Error: This functionality is not supported in demo mode. [OK]", output);
            var screen = App.LastScreen(output);
            Assert.StartsWith("== HomeViewModel ==", screen);
            Assert.Contains("IsUserLoggedIn: True", screen);
            Assert.Contains("IsDemoModeEnabled: True", screen);
        }
    }
}
