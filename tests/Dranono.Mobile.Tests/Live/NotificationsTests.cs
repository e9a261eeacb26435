using System;
using System.Linq;
using System.Text.RegularExpressions;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Live.OffersTests;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: each user's notifications from the stand-in, the unread count on the main
    /// screen, where opening each goes, removing one, and a push notification arriving.
    /// </summary>
    public class NotificationsTests (BackendServer backend) : IClassFixture<BackendServer>
    {
        private static string[] Counts(string output)
            => Regex.Matches(output, @"NotificationsCountText: (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();

        /// <summary>
        /// Unread ones come first, so the first item is always the next unread one. The count is
        /// read once the list has come, as the fetch after log in runs in the background.
        /// </summary>
        [Fact]
        public void Seller_OpensEachTypeOfNotification_WhereItLeads_AndTheUnreadCountFalls()
        {
            using var app = new App(backend.Url);
            const string first = "run SelectNotificationCommand NotificationsList[1]";

            var output = app.Run(Lines("sam.seller@example.com", "Seller-Pass-1", "run ShowNotificationsCommand", "show NotificationsCountText",
                first, "back", first, "back", first, "back", "run SelectNotificationCommand NotificationsList[2]", "back", "show NotificationsCountText"));

            var list = After(output, "run ShowNotificationsCommand");
            Assert.Contains("NotificationsList (4):", list);
            Assert.Contains("[1] NotificationId=9102, FormattedPropertyAddress=12 Example Road, Birmingham, B1 1AA, Title=New message from Bea Buyer, Message=Could I come back for a second viewing?", list);
            Assert.Contains("Title=You've received a new offer!, Message=Offer of <b>£240,000</b> received from <b>Bea Buyer</b>", list);
            var at = 0;
            foreach (var place in new[] { "== ChatViewModel ==\n  PropertyId: 5001\n  OtherPartyId: 1002", "sellerNegotiation?offerId=8001",
                         "InitialFeedbackId: 6001", "== AppointmentsRequestsViewModel == (tab 1 of AppointmentsListViewModel" })
            {
                at = output.IndexOf(place, at, StringComparison.Ordinal);
                Assert.True(at >= 0, $"'{place}' not reached in order:\n{output}");
            }
            Assert.Equal(new[] { "3", "" }, Counts(output));
        }

        /// <summary>
        /// The removal is sent when the screen goes (or on a refresh), as the console's snackbar
        /// is dismissed before the screen keeps the item removed.
        /// </summary>
        [Fact]
        public void Buyer_RemovesANotification_WhichLeavesTheListAndTheCount()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("bea.buyer@example.com", "Buyer-Pass-1", "run ShowNotificationsCommand", "show NotificationsCountText",
                "show NotificationsList[1].NotificationId", "run NotificationsList[1].ShowActionsCommand", "1", "back", "show NotificationsCountText"));

            var removed = After(output, "show NotificationsList[1].NotificationId").Split('\n')[0].Split(':')[1].Trim();
            Assert.Contains("[choose] ", After(output, "run NotificationsList[1].ShowActionsCommand"));
            Assert.Contains("[snackbar] Notification removed [UNDO]", output);
            var counts = Counts(output).Select(c => c.Length == 0 ? 0 : int.Parse(c)).ToArray();
            Assert.Equal(counts[0] - 1, counts[1]);
            var list = After(output, "1");
            Assert.Contains($"NotificationsToBeRemoved (1):\n    [1] NotificationId={removed},", list);
            Assert.DoesNotContain($"] NotificationId={removed},", list.Substring(list.IndexOf("NotificationsList (", StringComparison.Ordinal)));
            using var again = new App(backend.Url);
            Assert.DoesNotContain($"] NotificationId={removed},", App.LastScreen(again.Run(Lines("bea.buyer@example.com", "Buyer-Pass-1", "run ShowNotificationsCommand"))));
        }

    }

    /// <summary>
    /// A push notification arriving, with a stand-in of its own, as opening one changes what the
    /// notifications tests read.
    /// </summary>
    public class PushNotificationTests (BackendServer backend) : IClassFixture<BackendServer>
    {
        /// <summary>
        /// The push command does Android's part: the notification shows NotificationMessageProvider's
        /// title and text; opened, it goes where ViewItem sends it, else to the notifications; one
        /// for another user is refused.
        /// </summary>
        [Fact]
        public void APushNotification_ShowsItsTitleAndText_AndOpensWhereItLeads()
        {
            using var app = new App(backend.Url);
            const string message = "push {\"id\":\"9202\",\"userid\":\"1002\",\"messageType\":\"Message\",\"messageData\":{\"Version\":2,\"MessageId\":9512,\"PropertyId\":\"5002\",\"SenderId\":\"1005\",\"SenderFullName\":\"Pat Portfolio\",\"ShortMessage\":\"Happy to talk about the price.\"}}";
            const string unknown = "push {\"id\":\"9299\",\"userid\":\"1002\",\"messageType\":\"Offer\",\"messageData\":{\"Version\":2,\"OfferId\":8003,\"PropertyId\":\"5002\",\"Amount\":310000,\"OtherPartyFullName\":\"Pat Portfolio\",\"Subtype\":4}}";
            const string other = "push {\"id\":\"9101\",\"userid\":\"1001\",\"messageType\":\"Offer\",\"messageData\":{\"Version\":2,\"OfferId\":8001,\"PropertyId\":\"5001\",\"Amount\":240000,\"OtherPartyFullName\":\"Bea Buyer\",\"Subtype\":0}}";

            var output = app.Run(Lines("bea.buyer@example.com", "Buyer-Pass-1", message, "Open", unknown, "Open", other, "Open"));

            Assert.Contains("[notification] New message from Pat Portfolio: Happy to talk about the price. [Open / Dismiss]", After(output, message));
            var chat = After(output, "Open");
            Assert.Contains("== ChatViewModel ==", chat);
            Assert.Contains("ThreadId: T-9002", chat);
            Assert.Contains("IsPushNotification: True", chat);
            Assert.Contains("[notification] You have an updated offer!: Offer of £310,000 updated by Pat Portfolio", After(output, unknown));
            Assert.Contains("> NotificationsViewModel", output.Substring(output.IndexOf(unknown, StringComparison.Ordinal)));
            Assert.Contains("[alert] The notification you received is for another person. To view this notification they need to login.", output.Substring(output.IndexOf(other, StringComparison.Ordinal)));
        }
    }
}
