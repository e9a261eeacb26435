/*
 * User under data whose appointment field holds the single viewing.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class User
    {
        [JsonProperty("appointment")]
        public Appointment Appointment { get; set; }
    }
}
