/*
 * Contents of the confirm response's data object; its confirmAppointment field holds the result.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.ConfirmAppointmentResponse
{
    using Newtonsoft.Json;

    public class Data
    {
        [JsonProperty("confirmAppointment")]
        public ConfirmAppointment ConfirmAppointment { get; set; }
    }
}
