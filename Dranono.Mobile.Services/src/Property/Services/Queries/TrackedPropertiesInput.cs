/*
 * Paging variables for a tracked-properties query. Limit is always serialised, even when it is 0,
 * while an unset Cursor or Page is sent as null.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Property.Services.Queries
{
    public class TrackedPropertiesInput
    {
        [JsonProperty("trackType")]
        public string TrackType { get; set; }

        [JsonProperty("cursor")]
        public string Cursor { get; set; }

        [JsonProperty("limit")]
        public int Limit  { get; set; }

        [JsonProperty("page")]
        public string Page { get; set; }
    }
}
