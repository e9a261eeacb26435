/*
 * Expert on a listed property, reduced to its user id alone.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Expert
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }
    }
}
