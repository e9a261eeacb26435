/*
 * Expert attached to an appointment: a nested contact name, a user id and a list of phones, which
 * stays null when phones is absent.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class Expert
    {
        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("phones")]
        public List<Phone> Phones { get; set; }
    }
}
