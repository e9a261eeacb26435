/*
 * User under data whose appointments field holds the page of appointments.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class User
    {
        [JsonProperty("appointments")]
        public Appointments Appointments { get; set; }
    }
}
