/*
 * Response confirming a viewing booking. It holds identifiers, the request status and booking
 * process, and the appointment's start and end with the property's time zone. It also holds the
 * property address and the host's details. Some members are public fields and others are
 * properties; Newtonsoft serialises both, each under its JsonProperty name.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using System;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class BookViewingConfirmationResponseModel
    {
        /// <summary>
        /// EventId and PropertyId are nullable, so an absent id arrives as null rather than 0.
        /// </summary>
        [JsonProperty("eventId")]
        public int? EventId;

        [JsonProperty("propertyId")]
        public int? PropertyId;

        [JsonProperty("listingId")]
        public string ListingId;

        [JsonProperty("status")]
        public BookingRequestStatus Status;

        [JsonProperty("bookingProcess")]
        public BookingProcess BookingProcess { get; set; }

        [JsonProperty("start")] 
        public DateTime Start { get; set; }

        [JsonProperty("end")]
        public DateTime End { get; set; }

        /// <summary>
        /// It deserialises into the IanaTimeZone enum, the same type that DateTimeExtended accepts
        /// in its second constructor.
        /// </summary>
        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("isAccompaniedViewing")]
        public bool IsAccompaniedViewing { get; set; }

        [JsonProperty("hostName")]
        public string HostName { get; set; }

        [JsonProperty("hostPhoneNumber")]
        public string HostPhoneNumber { get; set; }

        [JsonProperty("expertPhoto")]
        public string ExpertPhoto { get; set; }

        [JsonProperty("trustPilotId")]
        public string TrustPilotId { get; set; }
    }
}
