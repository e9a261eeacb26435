using System;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries
{
    public class RescheduleAppointmentInput
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("newDate")]
        public DateTime NewDate { get; set; }
    }
}
