/*
 * Public event for a booked viewing: appointment and viewing ids, UTC window, listing time zone,
 * who booked it, and each party by numeric and public id.
 */
using System;

namespace ELDALIA.Viewing.Contract.Public.Events
{
    public class ViewingBookedV2
    {
        public Guid AppointmentId { get; set; }
        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        public string ListingId { get; set; }
        public string PropertyTimeZone { get; set; }
        public Guid ViewingId { get; set; }
        public Guid BookedByPublicUserId { get; set; }
        public bool InstantConfirm { get; set; }
        /// <summary>
        /// Nullable; names which user must confirm, if any.
        /// </summary>
        public Guid? UserToConfirmPublicUserId { get; set; }
        public int? AgentId { get; set; }
        public Guid? AgentPublicUserId { get; set; }
        public int? BuyerId { get; set; }
        public Guid? BuyerPublicUserId { get; set; }
        public int? ExternalBuyerAgentId { get; set; }
        public Guid? ExternalBuyerAgentPublicUserId { get; set; }
        /// <summary>
        /// Seller ids are nullable here, unlike in ViewingBookedV1.
        /// </summary>
        public int? SellerId { get; set; }
        public Guid? SellerPublicUserId { get; set; }
    }
}
