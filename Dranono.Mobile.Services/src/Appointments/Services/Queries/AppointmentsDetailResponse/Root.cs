/*
 * Top-level envelope of the response; the data key holds the payload.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    public class Root
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }
}
