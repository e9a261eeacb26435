/*
 * Result held under confirmAppointment, carrying only the affected appointment's id.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.ConfirmAppointmentResponse
{
    using Newtonsoft.Json;

    public class ConfirmAppointment
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
