/*
 * Holds a host's user id, contact and phones, filled by Json.NET from camel-case keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    public class Host
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        /// <summary>
        /// Stays null when the response has no phones key.
        /// </summary>
        [JsonProperty("phones")]
        public List<Phone> Phones { get; set; }
    }
}
