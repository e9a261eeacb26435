/*
 * Wraps the appointment object that Json.NET reads from the appointment key.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    public class User
    {
        [JsonProperty("appointment")]
        public Appointment Appointment { get; set; }
    }
}
