/*
 * Result held under cancelAppointment, carrying only the affected appointment's id.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.CancelAppointmentResponse
{
    using Newtonsoft.Json;

    public class CancelAppointment
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
