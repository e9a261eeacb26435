/*
 * Contents of the detail response's data object, holding the user.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    using Newtonsoft.Json;

    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
