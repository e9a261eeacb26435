/*
 * Input for requesting a viewing: optional ids for each party, listing and its time zone, UTC
 * window, provisional and letting flags, and tenancy answers.
 */
using System;

namespace ELDALIA.Viewing.Contract.Public.InputModels
{
    public class ViewingRequestedV2
    {
        /// <summary>
        /// Nullable, so a request may arrive without a viewing id.
        /// </summary>
        public Guid? ViewingId { get; set; }
        public Guid? BuyerPublicUserId { get; set; }
        public Guid? AgentPublicUserId { get; set; }
        public Guid? ExternalBuyerAgentPublicUserId { get; set; }
        public Guid? SellerPublicUserId { get; set; }
        public string ListingId { get; set; }
        public string ListingTimeZone { get; set; }
        public bool InstantConfirm { get; set; }
        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        public bool IsProvisional { get; set; }
        public bool OriginatedFromViewingsDomainService { get; set; }
        public Guid BookedByPublicUserId { get; set; }
        public bool IsLetting { get; set; }
        /// <summary>
        /// A reference type, so it is null unless set, even when IsLetting is true.
        /// </summary>
        public TenancyRestrictionAnswersV1 TenancyRestrictionAnswers { get; set; }
    }
}
