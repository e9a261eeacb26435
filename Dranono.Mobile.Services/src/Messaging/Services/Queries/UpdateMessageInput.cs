/*
 * Describes an edit to a message chosen by its int Id. Every field is always written, so Read goes
 * out as false unless it is set.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries
{
    public class UpdateMessageInput
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("subject")]
        public string Subject { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        [JsonProperty("read")]
        public bool Read { get; set; }
    }
}
