/*
 * Body for moving a viewing to a new time. The two-argument constructor derives the end, while the
 * empty one leaves every field to deserialization or the caller.
 */
using System;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Viewings.Models.Request.Viewings
{
    public class RescheduleViewingRequestModel
    {
        public RescheduleViewingRequestModel()
        {
        }

        public RescheduleViewingRequestModel(int viewingId, DateTime eventStart)
        {
            // The end is the start plus AppointmentDurations.Viewing, relabelled Utc without any
            // conversion. AppointmentReference stays null.
            var eventEnd = new DateTime(eventStart.Add(AppointmentDurations.Viewing).Ticks, DateTimeKind.Utc);

            EventId = viewingId;
            EventStart = eventStart;
            EventEnd = eventEnd;
        }

        [JsonProperty("eventId")]
        public int EventId { get; set; }

        [JsonProperty("eventStart")]
        public DateTime EventStart { get; set; }

        [JsonProperty("eventEnd")]
        public DateTime EventEnd { get; set; }

        [JsonProperty("appointmentReference")]
        public Guid? AppointmentReference { get; set; }
    }
}
