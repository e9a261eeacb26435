/*
 * Pairs reply text with the id of the thread it belongs to.
 */
namespace Dranono.Mobile.Services.Messaging.Models.Request
{
    public class ConversationMessageReply
    {
        public string Message { get; set; }
        public string ThreadId { get; set; }
    }
}
