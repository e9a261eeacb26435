using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries
{
    /// <summary>
    /// Names the appointment whose details are asked for.
    /// </summary>
    public class AppointmentsDetailInput
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
