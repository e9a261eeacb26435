/*
 * Event data for a provisionally booked viewing: listing, the parties by public user id, the time
 * window and the property's time zone.
 */
using System;

namespace ELDALIA.Viewing.Contract
{
    public class ProvisionalViewingBookedV1
    {
        public string ListingId { get; set; }
        public Guid ViewingId { get; set; }
        public Guid? AgentPublicUserId { get; set; }
        public Guid BookedByPublicUserId { get; set; }
        public Guid? BuyerPublicUserId { get; set; }
        public Guid? SellerPublicUserId { get; set; }
        public Guid? ExternalBuyerAgentPublicUserId { get; set; }
        public bool IsOpenDay { get; set; }

        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        /// <summary>
        /// Kept beside the UTC start and end, which carry no zone of their own.
        /// </summary>
        public string PropertyTimeZone { get; set; }
    }
}
