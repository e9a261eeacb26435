/*
 * A host's phone entry as Json.NET reads it from the response.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    public class Phone
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// False when the key is absent.
        /// </summary>
        [JsonProperty("primary")]
        public bool Primary { get; set; }
    }
}
