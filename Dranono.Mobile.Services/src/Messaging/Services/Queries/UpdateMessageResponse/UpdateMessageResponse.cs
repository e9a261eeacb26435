/*
 * Maps the update-message result, which gives back only the updated message's Id.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries.UpdateMessageResponse
{
    public class UpdateMessage
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    public class Data
    {
        [JsonProperty("updateMessage")]
        public UpdateMessage UpdateMessage { get; set; }
    }
}
