using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries
{
    /// <summary>
    /// Reason carries the wire value of the cancellation reason; Comments is free text.
    /// </summary>
    public class CancelAppointmentInput
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }
    }
}
