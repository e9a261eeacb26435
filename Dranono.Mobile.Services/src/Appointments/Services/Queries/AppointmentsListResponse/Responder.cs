/*
 * Party responding to a listed appointment, given by user id and contact full name.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Responder
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }
}
