/*
 * Carries thread-list filters: a property id, a paging cursor and a limit. Each is left out when
 * null, so a default object serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries
{
    public class ThreadsInput
    {
        [JsonProperty("propertyId", NullValueHandling = NullValueHandling.Ignore)]
        public int? PropertyId { get; set; }

        [JsonProperty("cursor", NullValueHandling = NullValueHandling.Ignore)]
        public string Cursor { get; set; }

        [JsonProperty("limit", NullValueHandling = NullValueHandling.Ignore)]
        public int? Limit { get; set; }
    }
}
