/*
 * Contents of the list response's data object, holding the user.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
