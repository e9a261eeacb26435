/*
 * Request body for moving an event to new start and end times. It names the event by its id and by
 * an optional appointment reference, which Json.NET writes as null when unset.
 */
namespace Dranono.Mobile.Services.BookVal.Models.Request
{
    using System;

    using Newtonsoft.Json;

    public class RearrangeEventRequestModel
    {
        [JsonProperty("appointmentReference")]
        public Guid? AppointmentReference { get; set; }

        [JsonProperty("eventId")]
        public int EventId { get; set; }

        [JsonProperty("eventStart")]
        public DateTime EventStart { get; set; }

        [JsonProperty("eventEnd")]
        public DateTime EventEnd { get; set; }
    }
}
