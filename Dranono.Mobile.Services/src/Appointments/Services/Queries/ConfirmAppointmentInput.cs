using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries
{
    public class ConfirmAppointmentInput
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
