/*
 * Full name of a requester or responder in the appointments list.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Contact
    {
        [JsonProperty("fullname")]
        public string Fullname { get; set; }
    }
}
