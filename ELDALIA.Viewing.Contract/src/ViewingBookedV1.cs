/*
 * Event data for a booked viewing with each party's numeric and public ids, listing time zone, UTC
 * window and origin flags.
 */
using System;

namespace ELDALIA.Viewing.Contract
{
    public class ViewingBookedV1
    {
        public Guid AppointmentId { get; set; }
        public Guid ViewingId { get; set; }
        public int? AgentId { get; set; }
        public Guid? AgentPublicUserId { get; set; }
        public int? BuyerId { get; set; }
        public Guid? BuyerPublicUserId { get; set; }
        public int? ExternalBuyerAgentId { get; set; }
        public Guid? ExternalBuyerAgentPublicUserId { get; set; }
        /// <summary>
        /// Seller ids are not nullable here, so a missing seller reads as 0 and an empty Guid.
        /// </summary>
        public int SellerId { get; set; }
        public Guid SellerPublicUserId { get; set; }
        public string ListingId { get; set; }
        public string ListingTimeZone { get; set; }
        public bool InstantConfirm { get; set; }
        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        /// <summary>
        /// Named BookedByUserPublicId here, not BookedByPublicUserId as in ViewingBookedV2.
        /// </summary>
        public Guid BookedByUserPublicId { get; set; }
        public bool OriginatedFromViewingsDomainService { get; set; }
        public bool LegacyServiceRoundTripMessage { get; set; }
    }
}
