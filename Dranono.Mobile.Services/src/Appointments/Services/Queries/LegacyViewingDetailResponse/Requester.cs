/*
 * Party who requested the legacy viewing, given by user id and contact full name.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class Requester
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }
}
