/*
 * Maps the send-message result: the new message's Id and its ThreadId. The demo service fills in
 * only Id.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries.SendMessageResponse
{
    public class SendMessage
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("threadId")]
        public string ThreadId { get; set; }
    }

    public class Data
    {
        [JsonProperty("sendMessage")]
        public SendMessage SendMessage { get; set; }
    }
}
