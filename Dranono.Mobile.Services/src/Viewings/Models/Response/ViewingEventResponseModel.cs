/*
 * Deserialization target for one calendar event. It holds the property, listing and time zone, the
 * start and end, the two user ids, the other party's contact details and role, a type string and a
 * set of calendar dates. ViewingsDemoService throws instead of returning it from
 * GetRescheduleViewingDateTimeOptions.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Services.Viewings.Models.Response
{
    public class ViewingEventResponseModel
    {
        [JsonProperty("eventId")]
        public int EventId { get; set; }
            
        [JsonProperty("propertyId")]
        public int? PropertyId { get; set; }
            
        [JsonProperty("listingId")]
        public string ListingId { get; set; }
            
        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }
            
        [JsonProperty("address")]
        public string Address { get; set; }
            
        /// <summary>
        /// Start and end are non-nullable, so an absent value becomes DateTime.MinValue.
        /// </summary>
        [JsonProperty("eventStart")]
        public System.DateTime EventStart { get; set; }
            
        [JsonProperty("eventEnd")]
        public System.DateTime EventEnd { get; set; }
            
        [JsonProperty("isOwnProperty")]
        public bool IsOwnProperty { get; set; }
            
        [JsonProperty("userIdTo")]
        public int UserIdTo { get; set; }
            
        [JsonProperty("userIdBy")]
        public int UserIdBy { get; set; }
            
        [JsonProperty("eventWith")]
        public EventUserDetailsViewModel EventWith { get; set; }
            
        [JsonProperty("eventWithRole")]
        public string EventWithRole { get; set; }
            
        [JsonProperty("type")]
        public string Type { get; set; }
            
        /// <summary>
        /// Lower-case property name, bound from the toLet key by the attribute.
        /// </summary>
        [JsonProperty("toLet")]
        public bool toLet { get; set; }
        
        /// <summary>
        /// Null when the JSON has no dates key, so check for null before enumerating.
        /// </summary>
        [JsonProperty("dates")]
        public IEnumerable<CalendarDate> Dates { get; set; }
        
        /// <summary>
        /// A nullable Guid of the same kind that RescheduleViewingRequestModel sends as
        /// appointmentReference.
        /// </summary>
        [JsonProperty("appointmentReference")]
        public Guid? AppointmentReference{ get; set; }
        
        /// <summary>
        /// Contact details of the other party. Every field apart from Id is optional text.
        /// </summary>
        public class EventUserDetailsViewModel
        {
            [JsonProperty("id")]
            public int Id { get; set; }
            
            [JsonProperty("title")]
            public string Title { get;set; }

            [JsonProperty("forename")]
            public string Forename { get;set; }

            [JsonProperty("surname")]
            public string Surname { get;set; }

            [JsonProperty("email")]
            public string Email { get;set; }

            [JsonProperty("phone")]
            public string Phone { get;set; } 
        }
    }
}
