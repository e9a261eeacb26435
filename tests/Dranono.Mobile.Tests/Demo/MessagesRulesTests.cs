using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Messaging.Services.Demo;
using Dranono.Mobile.Services.Messaging.Services.Demo.DemoData;
using Dranono.Mobile.Services.Messaging.Services.Queries;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// The demo messaging service keeps what is sent in its demo threads.
    /// </summary>
    public class MessagesRulesTests
    {
        private const string GilesThomasThread = "5c2b381a-8594-4e3f-a774-7ddaf334284c";

        public MessagesRulesTests()
        {
            ConversationDemoData.Init();
        }

        [Fact]
        public async Task SendMessage_ToADemoThread_GoesLastAndBecomesItsLatestMessage()
        {
            var response = await new MessagingDemoService().SendMessage(new SendMessageInput { ThreadId = GilesThomasThread, Body = "Hi", SenderId = 4, RecipientId = 5 });

            var last = ConversationDemoData.Messages[GilesThomasThread].Last();
            Assert.Equal((response.Content.Data.SendMessage.Id, "Hi", "Jamie", "Giles"),
                (last.Id, last.Body, last.Sender.Contact.Forename, last.Recipient.Contact.Forename));
            var latest = Assert.Single(ConversationDemoData.Threads.Single(x => x.Node.Id == GilesThomasThread).Node.Messages.Nodes);
            Assert.Equal((last.Id, last.Date, "Hi", 4), (latest.Id, latest.Date, latest.Body, latest.Sender.UserId));
        }

        [Fact]
        public async Task SendMessage_WithNoThread_StoresNothing()
        {
            await new MessagingDemoService().SendMessage(new SendMessageInput { Body = "Hi", SenderId = 4, RecipientId = 5 });

            Assert.All(ConversationDemoData.Messages.Values, x => Assert.Equal(3, x.Count));
            Assert.All(ConversationDemoData.Threads, x => Assert.NotEqual("Hi", x.Node.Messages.Nodes.Single().Body));
        }
    }
}
