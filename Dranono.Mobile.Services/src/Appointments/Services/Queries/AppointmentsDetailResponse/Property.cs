/*
 * Maps a property's JSON object, including its nested expert, owner and address objects, onto
 * typed members through Json.NET key names.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    public class Property
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Kept as the raw string the JSON carries, with no URL parsing here.
        /// </summary>
        [JsonProperty("primaryImageUrl")]
        public string PrimaryImageUrl { get; set; }

        [JsonProperty("expert")]
        public Expert Expert { get; set; }

        [JsonProperty("owner")]
        public Owner Owner { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        /// <summary>
        /// Stored as plain text, not as an enumerated value.
        /// </summary>
        [JsonProperty("lastActionCompleted")]
        public string LastActionCompleted { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }
    }
}
