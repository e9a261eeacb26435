/*
 * Request contract pairing a UTC start and end with a time zone name and a slot length in whole
 * minutes.
 */
using System;

namespace ELDALIA.Availability.Contract
{
    public class SelectTimeRequestV1
    {
        public string ListingId { get; set; }
        public Guid OtherPartyPublicUserId { get; set; }

        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        public string PropertyTimeZone { get; set; }
        public int SlotLengthInMinutes { get; set; }
    }
}
