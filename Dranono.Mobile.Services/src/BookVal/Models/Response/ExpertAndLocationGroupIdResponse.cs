/*
 * Result of the location group lookup; either ID may come back null, so callers must check before
 * use.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.BookVal.Models.Response
{
    public class ExpertAndLocationGroupIdResponse
    {
        [JsonProperty("expertId")]
        public int? ExpertId { get; set; }

        [JsonProperty("locationGroupId")]
        public int? LocationGroupId { get; set; }
    }
}
