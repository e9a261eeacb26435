/*
 * Contents of the reschedule response's data object; its rescheduleAppointment field holds the
 * result.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.RescheduleAppointmentResponse
{
    using Newtonsoft.Json;

    public class Data
    {
        [JsonProperty("rescheduleAppointment")]
        public RescheduleAppointment RescheduleAppointment { get; set; }
    }
}
