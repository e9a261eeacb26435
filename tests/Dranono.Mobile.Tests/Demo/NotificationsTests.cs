using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode: the notifications screen from the side menu lists the demo notifications, opens
    /// the screen one points at and takes one off the list.
    /// </summary>
    public class NotificationsTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public NotificationsTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void Notifications_FromTheMenu_ListTheDemoNotifications()
        {
            using var app = new App(_backend.Url);

            var screen = App.LastScreen(app.RunDemo("menu", "run ShowNotificationsCommand"));

            Assert.StartsWith("== NotificationsViewModel ==", screen);
            Assert.Contains("NotificationsList (2):", screen);
            Assert.Contains("[1] NotificationId=1, FormattedPropertyAddress=98 Silvermere Road, Birmingham, B26 3XA, Title=You have a new offer!", screen);
            Assert.Contains("[2] NotificationId=2, FormattedPropertyAddress=98 Silvermere Road, Birmingham, B26 3XA, Title=You have new feedback!", screen);
            Assert.Contains("ShowNoNotificationsPlaceHolder: False", screen);
        }

        [Fact]
        public void OpeningANotification_GoesToItsFeedback_OrGivesTheDemoAlertForAnOffer()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowNotificationsCommand",
                "run SelectNotificationCommand NotificationsList[1]", "run SelectNotificationCommand NotificationsList[2]");

            Assert.Contains("[alert] Error: This functionality is not supported in demo mode.", output);
            var screen = App.LastScreen(output);
            Assert.StartsWith("== FeedbackMyPropertyViewModel == (tab 0 of FeedbackListViewModel", screen);
            Assert.Contains("InitialPropertyId: 8", screen);
            Assert.Contains("InitialFeedbackId: 4", screen);
        }

        [Fact]
        public void RemovingANotification_TakesItOffTheList_CancellingKeepsIt_ARefreshSendsTheRemoval()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowNotificationsCommand",
                "run NotificationsList[2].ShowActionsCommand", "", "run NotificationsList[1].ShowActionsCommand", "1",
                "run RefreshCommand");

            Assert.Contains("[choose] You have new feedback! [1. Remove this notification]", output);
            Assert.Contains("[snackbar] Notification removed [UNDO]", output);
            Assert.Contains("NotificationsList (1):\n    [1] NotificationId=2,", output.Replace("\r", ""));
            Assert.Contains("NotificationsToBeRemoved (1):", output);
            // The demo service keeps no deletions, so the reloaded list holds both again.
            var screen = App.LastScreen(output);
            Assert.Contains("NotificationsToBeRemoved (0):", screen);
            Assert.Contains("NotificationsList (2):", screen);
        }
    }
}
