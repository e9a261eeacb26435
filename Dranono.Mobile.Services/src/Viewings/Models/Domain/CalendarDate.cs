/*
 * Describes one calendar day bound from JSON: whether it is available or instant, its time slots
 * as CalendarTime entries, and its events as EventSummary entries. All three types are plain data
 * with Newtonsoft key mappings and no logic.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Viewings.Models.Domain
{
    public class CalendarDate
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("available")]
        public bool Available { get; set; }

        [JsonProperty("instant")]
        public bool Instant { get; set; }

        [JsonProperty("times")]
        public IEnumerable<CalendarTime> Times { get; set; }

        [JsonProperty("events")]
        public IEnumerable<EventSummary> Events { get; set; }
    }

    public class CalendarTime
    {
        /// <summary>
        /// From and To are TimeSpan values, so each slot is a time-of-day range that carries no
        /// date of its own.
        /// </summary>
        [JsonProperty("from")]
        public TimeSpan From { get; set; }

        [JsonProperty("to")]
        public TimeSpan To { get; set; }

        [JsonProperty("instant")]
        public bool Instant { get; set; }

        [JsonProperty("available")]
        public bool Available { get; set; }

        [JsonProperty("appointmentInvolvesUser")]
        public bool AppointmentInvolvesUser { get; set; }
    }

    public class EventSummary
    {
        [JsonProperty("eventStart")]
        public DateTime EventStart { get; set; }

        /// <summary>
        /// The offset is kept as the string that was sent, without parsing.
        /// </summary>
        [JsonProperty("timezoneOffset")]
        public string TimezoneOffset { get; set; }

        [JsonProperty("eventType")]
        public string EventType { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }
    }
}
