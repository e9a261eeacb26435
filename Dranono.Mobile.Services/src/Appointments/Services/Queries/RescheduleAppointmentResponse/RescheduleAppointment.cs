/*
 * Result held under rescheduleAppointment, carrying only the affected appointment's id.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.RescheduleAppointmentResponse
{
    using Newtonsoft.Json;

    public class RescheduleAppointment
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
