using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Live.OffersTests;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: the message threads of the stand-in's data file, a chat, a message sent, and the
    /// chat opened with the other party of a viewing.
    /// </summary>
    public class MessagesTests (BackendServer backend) : IClassFixture<BackendServer>
    {
        /// <summary>
        /// Opening the chat marks the other party's message read; a message sent ends the chat and
        /// becomes the thread's last message.
        /// </summary>
        [Fact]
        public void Seller_ReadsAChat_AndSendsAMessage_WhichEndsTheChatAndTheThread()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("sam.seller@example.com", "Seller-Pass-1", "menu", "run ShowMessagesCommand",
                "run ItemCommand FilteredConversationListItems[1]", "back", "show FilteredConversationListItems[1].LatestMessage",
                "run ItemCommand FilteredConversationListItems[1]", "set InputText See you on Saturday then.", "run SendMessageCommand", "back",
                "show FilteredConversationListItems[1].LatestMessage"));

            var threads = After(output, "run ShowMessagesCommand");
            Assert.Contains("PropertyAddressText=12 Example Road, B1 1AA, Birmingham", threads);
            Assert.Contains("Body=Could I come back for a second viewing?, OtherPartyName=Bea Buyer, IsFromOtherParty=True", threads);
            Assert.Contains("UnViewedByCustomer=True", threads);
            var chat = After(output, "run ItemCommand FilteredConversationListItems[1]");
            Assert.Contains("ThreadId: T-9001", chat);
            Assert.Contains("ListItems (3):", chat);
            Assert.Contains("[1] MessageId=9501, AuthorName=Bea Buyer, Text=Hello, does the garden face south?", chat);
            Assert.Contains("Body=Could I come back for a second viewing?", After(output, "back"));
            Assert.Contains("ViewedByCustomer=True", After(output, "show FilteredConversationListItems[1].LatestMessage"));
            Assert.Contains("[4] MessageId=", After(output, "run SendMessageCommand"));
            Assert.Contains("IsMine=True, Text=See you on Saturday then.", After(output, "run SendMessageCommand"));
            var last = App.LastScreen(output);
            Assert.Contains("LatestMessage={MessageId=", last);
            Assert.Contains("Body=See you on Saturday then., OtherPartyName=Bea Buyer", last);
            Assert.Contains("UnViewedByOtherParty=True", last);
        }

        /// <summary>
        /// A thread per property, each with a filter of its own after "All Messages".
        /// </summary>
        [Fact]
        public void Buyer_SeesAThreadPerProperty_WithAFilterForEach()
        {
            using var app = new App(backend.Url);

            var screen = App.LastScreen(app.Run(Lines("bea.buyer@example.com", "Buyer-Pass-1", "menu", "run ShowMessagesCommand")));

            Assert.Contains("Filters (3):", screen);
            Assert.Contains("Description=30 Sample Crescent, B15 2TT, Birmingham, PropertyId=5002", screen);
            Assert.Contains("FilteredConversationListItems (2):", screen);
            Assert.Contains("Body=Happy to talk about the price., OtherPartyName=Pat Portfolio, IsFromOtherParty=True", screen);
        }

        /// <summary>
        /// "Message" on a viewer's feedback opens the chat with that party about the property: with
        /// no thread yet it is empty, and the first message sent starts one.
        /// </summary>
        [Fact]
        public void MessagingTheOtherPartyOfAViewing_OpensTheChatWithThem_AndTheFirstMessageStartsTheThread()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("pat.portfolio@example.com", "Portfolio-Pass-1", "menu", "run ShowFeedbackCommand",
                "run MessageViewerCommand Feedback[2]", "set InputText Thank you for your feedback.", "run SendMessageCommand", "back",
                "run MessageViewerCommand Feedback[2]"));

            var chat = After(output, "run MessageViewerCommand Feedback[2]");
            Assert.StartsWith("> ChatViewModel", chat);
            Assert.Contains("OtherPartyName: Una Unvalidated", chat);
            Assert.Contains("PropertyAddress: 30 Sample Crescent, Birmingham, B15 2TT", chat);
            Assert.Contains("ListItems (0):", chat);
            Assert.Contains("ThreadId: T-", After(output, "run SendMessageCommand"));
            var sent = App.LastScreen(output);
            Assert.Contains("ListItems (1):\n    [1] MessageId=", sent);
            Assert.Contains("Text=Thank you for your feedback.", sent);
        }

        /// <summary>
        /// "Message" on the property's dashboard opens the chat with its local expert, and on a
        /// viewing's details with the viewer; a message sent there reaches the viewer's thread.
        /// </summary>
        [Fact]
        public void MessagingFromTheDashboardAndAViewing_OpensTheChatWithThatParty()
        {
            // A server of its own: the thread it starts would come first in the other tests' lists.
            using var server = new BackendServer();
            using var app = new App(server.Url);

            var output = app.Run(Lines("sam.seller@example.com", "Seller-Pass-1", "menu", "run ShowMyPropertiesCommand",
                "run ItemSelectedCommand Items[1]", "run MessageOtherPartyCommand", "menu", "run ShowViewingsCommand",
                "run ItemSelectedCommand Appointments[1]", "run MessageOtherPartyCommand", "set InputText Ten thirty suits me.",
                "run SendMessageCommand", "menu", "run ShowMessagesCommand"));

            Assert.Contains("OtherPartyName: Jo Expert", After(output, "run MessageOtherPartyCommand"));
            Assert.Contains("OtherPartyName: Vic Viewer", After(output, "run MessageOtherPartyCommand", 2));
            Assert.Contains("OtherParticipantsNames=Vic Viewer, LatestMessage={MessageId=", App.LastScreen(output));
            Assert.Contains("Body=Ten thirty suits me.", App.LastScreen(output));
        }
    }
}
