/*
 * Holds a send-message request. Only PropertyId is dropped when null; ThreadId, Subject and Body
 * are written even when null. The demo service stores the message only if ThreadId names a demo
 * thread.
 */
using Newtonsoft.Json;
namespace Dranono.Mobile.Services.Messaging.Services.Queries
{
    public class SendMessageInput
    {
        [JsonProperty("threadId")]
        public string ThreadId { get; set; }

        [JsonProperty("subject")]
        public string Subject { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        [JsonProperty("propertyId", NullValueHandling = NullValueHandling.Ignore)]
        public int? PropertyId { get; set; }

        [JsonProperty("senderId")]
        public int SenderId { get; set; }

        [JsonProperty("recipientId")]
        public int RecipientId { get; set; }
    }
}
