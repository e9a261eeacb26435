/*
 * Contents of the cancel response's data object; its cancelAppointment field holds the result.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.CancelAppointmentResponse
{
    using Newtonsoft.Json;

    public class Data
    {
        [JsonProperty("cancelAppointment")]
        public CancelAppointment CancelAppointment { get; set; }
    }
}
