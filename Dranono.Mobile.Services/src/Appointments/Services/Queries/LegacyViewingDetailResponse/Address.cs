/*
 * Address in the legacy viewing detail; only the full address text is read.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class Address
    {
        [JsonProperty("fullAddress")]
        public string FullAddress { get; set; }
    }
}
