/*
 * Viewing availability returned for a property: the user the appointment is with, the property's
 * IanaTimeZone, the event type and the available CalendarDate entries, each bound to its
 * JsonProperty name.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Viewings.Models.Domain;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class ViewingAvailabilityResponseModel
    {
        [JsonProperty("appointmentWithUserId")]
        public int AppointmentWithUserId { get; set; }

        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        [JsonProperty("dates")]
        public IEnumerable<CalendarDate> Dates { get; set; }

        [JsonProperty("eventType")]
        public EventType EventType { get; set; }
    }
}
