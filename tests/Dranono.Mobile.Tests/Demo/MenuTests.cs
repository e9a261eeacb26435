using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// The side menu of the main screen, in demo mode.
    /// </summary>
    public class MenuTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public MenuTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void EachMenuEntry_LeadsToItsScreen()
        {
            var entries = new[]
            {
                ("ShowPropertySearchCommand", "PropertySearchViewModel"),
                ("ShowMyPropertiesCommand", "PropertyListViewModel"),
                ("ShowOffersCommand", "OffersListTabsViewModel"),
                ("ShowViewingsCommand", "AppointmentsListViewModel"),
                ("ShowFeedbackCommand", "FeedbackListViewModel"),
                ("ShowMessagesCommand", "MessagesThreadListViewModel"),
                ("ShowNotificationsCommand", "NotificationsViewModel"),
                ("ShowAccountDetailsCommand", "AccountHomeViewModel"),
                ("ShowContactDranonoCommand", "ContactUsViewModel"),
                ("ShowAboutCommand", "AboutViewModel"),
            };
            using var app = new App(_backend.Url);

            var output = app.RunDemo(entries.SelectMany(e => new[] { "menu", "run " + e.Item1 }).ToArray());

            Assert.Contains("== MenuViewModel ==", output);
            foreach (var (command, screen) in entries)
            {
                var shown = output.IndexOf("\n> ", output.IndexOf("$ run " + command));
                Assert.Equal(screen, output.Substring(shown + 3, screen.Length));
            }
        }

        [Fact]
        public void ScreensOutsideDemoMode_AnswerWithTheDemoModeAlert()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowDiaryCommand", "menu", "run ShowMyTrackedPropertiesCommand");

            Assert.Equal(2, output.Split("[alert] Error: This functionality is not supported in demo mode.").Length - 1);
            Assert.DoesNotContain("> AvailabilityListViewModel", output);
            Assert.DoesNotContain("> SavedPropertiesViewModel", output);
        }
    }
}
