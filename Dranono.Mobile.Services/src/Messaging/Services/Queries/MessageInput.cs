/*
 * Holds paging options for a messages query. Either field is left out of the JSON when it is null.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries
{
    public class MessageInput
    {
        [JsonProperty("cursor", NullValueHandling = NullValueHandling.Ignore)]
        public string Cursor { get; set; }

        [JsonProperty("sortDirection", NullValueHandling = NullValueHandling.Ignore)]
        public string SortDirection { get; set; }
    }
}
