/*
 * Viewer fields read by Json.NET from camel-case keys; a missing userId leaves 0.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    public class Viewer
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }
}
