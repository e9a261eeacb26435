/*
 * Property in the legacy viewing detail: its id, address and owner, whether it is to let, its
 * primary image URL and the last completed action as text. A missing toLet reads as false.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class Property
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("owner")]
        public Owner Owner { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("primaryImageUrl")]
        public string PrimaryImageUrl { get; set; }

        [JsonProperty("lastActionCompleted")]
        public string LastActionCompleted { get; set; }
    }
}
