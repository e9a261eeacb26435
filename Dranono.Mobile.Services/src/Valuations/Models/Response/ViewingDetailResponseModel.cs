/*
 * Describes one calendar event read from JSON through Newtonsoft attributes, each property bound
 * to the camel-case key named in its attribute. EventDetailsResponseModel holds the event's start
 * and end, the property and listing it concerns, both user ids, and the other party. That party's
 * contact fields sit in the nested EventWithResponse. Neither type has logic, so values arrive
 * only by deserialisation or setters.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Viewings.Enums;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Services.Valuations.Models.Response
{
    public class EventDetailsResponseModel
    {
        [JsonProperty("eventId")]
        public int EventId { get; set; }

        /// <summary>
        /// Nullable, so a missing or null propertyId stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("propertyId")]
        public int? PropertyId { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("eventStart")]
        public DateTime EventStart { get; set; }

        [JsonProperty("eventEnd")]
        public DateTime EventEnd { get; set; }

        [JsonProperty("isOwnProperty")]
        public bool IsOwnProperty { get; set; }

        /// <summary>
        /// UserIdTo and UserIdBy are plain ints, so an absent key leaves them at 0.
        /// </summary>
        [JsonProperty("userIdTo")]
        public int UserIdTo { get; set; }

        [JsonProperty("userIdBy")]
        public int UserIdBy { get; set; }

        /// <summary>
        /// Nested object holding the other party's identity and contact details; stays null if the
        /// key is absent.
        /// </summary>
        [JsonProperty("eventWith")]
        public EventWithResponse EventWith { get; set; }

        [JsonProperty("eventWithRole")]
        public string EventWithRole { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
        
        [JsonProperty("toLet")]
        public bool ToLet { get; set; }
        
        /// <summary>
        /// Per-date availability entries; stays null when the JSON has no dates key.
        /// </summary>
        [JsonProperty("dates")]
        public IList<CalendarDate> Dates { get; set; }

        /// <summary>
        /// Nullable Guid, so a null or absent appointmentReference leaves it null.
        /// </summary>
        [JsonProperty("appointmentReference")]
        public Guid? AppointmentReference { get; set; }
    }

    public class EventWithResponse
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }
    }
}
