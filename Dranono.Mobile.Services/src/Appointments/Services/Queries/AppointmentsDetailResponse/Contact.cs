/*
 * Carries a contact's full name, read from the fullname field.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    using Newtonsoft.Json;

    public class Contact
    {
        [JsonProperty("fullname")]
        public string Fullname { get; set; }
    }
}
