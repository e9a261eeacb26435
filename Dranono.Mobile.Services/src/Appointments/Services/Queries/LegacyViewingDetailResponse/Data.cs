/*
 * Contents of the legacy response's data object, holding the user.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
