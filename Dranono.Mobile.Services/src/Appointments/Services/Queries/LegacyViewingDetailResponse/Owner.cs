/*
 * Owner of the property in the legacy viewing detail, given by user id.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using Newtonsoft.Json;

    public class Owner
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }
    }
}
