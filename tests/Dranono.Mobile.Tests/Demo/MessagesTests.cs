using System;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode messages: the side menu's thread list, a thread's chat, sending a text.
    /// </summary>
    public class MessagesTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public MessagesTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void SendingInAThread_PutsTheTextLastInItAndInTheThreadList()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowMessagesCommand", "run ItemCommand FilteredConversationListItems[2]",
                "set InputText See you at ten", "run SendMessageCommand", "back", "show FilteredConversationListItems[1].LatestMessage");

            var threads = After(output, "run ShowMessagesCommand");
            Assert.Contains("FilteredConversationListItems (3):", threads);
            Assert.Matches(@"\[1\] .*OtherParticipantsNames=Stuart Fox", threads);
            Assert.Matches(@"\[2\] .*OtherParticipantsNames=Giles Thomas", threads);
            Assert.Contains("Text=Great, thanks for your help! See you later.", After(output, "run ItemCommand FilteredConversationListItems[2]"));
            var chat = After(output, "run SendMessageCommand");
            Assert.Contains("ListItems (4):", chat);
            Assert.Matches(@"\[4\] MessageId=100, IsMine=True, .*Text=See you at ten", chat);
            Assert.Contains("InputText: \n", chat);
            Assert.Matches(@"\[1\] .*OtherParticipantsNames=Giles Thomas", After(output, "back"));
            Assert.Contains("LatestMessage: MessageId=100, Body=See you at ten, OtherPartyName=Giles Thomas", output);
        }

        [Fact]
        public void ThreadOpenedAgain_HoldsTheSentTexts_InTheOrderSent()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowMessagesCommand", "run ItemCommand FilteredConversationListItems[3]",
                "set InputText First", "run SendMessageCommand", "back",
                "run ItemCommand FilteredConversationListItems[1]", "set InputText Second", "run SendMessageCommand");

            Assert.Contains("OtherPartyName: Daniel Matthews", After(output, "run ItemCommand FilteredConversationListItems[1]"));
            var screen = App.LastScreen(output);
            Assert.Contains("ListItems (5):", screen);
            Assert.Matches(@"\[3\] MessageId=3, .*Text=OK great", screen);
            Assert.Matches(@"\[4\] MessageId=100, IsMine=True, .*Text=First", screen);
            Assert.Matches(@"\[5\] MessageId=101, IsMine=True, .*Text=Second", screen);
        }

        [Fact]
        public void EmptyText_SendsNothing()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowMessagesCommand", "run ItemCommand FilteredConversationListItems[1]",
                "set InputText \"\"", "run SendMessageCommand", "back", "show FilteredConversationListItems[1].LatestMessage");

            Assert.Contains("ListItems (3):", After(output, "run SendMessageCommand"));
            Assert.Contains("LatestMessage: MessageId=9, Body=Great, thanks for getting back to me", output);
        }
    }
}
