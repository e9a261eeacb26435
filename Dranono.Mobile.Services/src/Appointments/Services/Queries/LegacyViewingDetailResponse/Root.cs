/*
 * Top-level object of the legacy viewing response, holding its data field.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class Root
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }
}
