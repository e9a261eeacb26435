/*
 * Full name of a requester or responder in the legacy viewing detail.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class Contact
    {
        [JsonProperty("fullname")]
        public string Fullname { get; set; }
    }
}
