/*
 * Owner fields read by Json.NET; a missing userId key leaves UserId at 0.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    public class Owner
    {
        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }
    }
}
