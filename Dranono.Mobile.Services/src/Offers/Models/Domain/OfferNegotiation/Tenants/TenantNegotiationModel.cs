/*
 * Shapes a lettings offer for the tenant's side by holding the offer details, tenant details, the
 * landlord's response, history and property, plus formatted amounts that the caller sets. Unlike
 * LandlordNegotiationModelV2, it derives no permissions and provides only the two comment checks.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants
{
    public class TenantNegotiationModel
    {
        public OfferStatus OfferStatus { get; set; }

        public LettingsOfferDetailsModel OfferDetails { get; set; }

        public TenantsOfferDetailsModel TenantDetails { get; set; }

        public LettingsOfferDetailModel LandlordsResponse { get; set; }

        public List<LettingsOfferHistoryModel> OfferHistory { get; set; }

        public OfferTenancyStatus? OfferTenancyStatus { get; set; }

        public string FormattedTenantOfferAmount { get; set; }

        public string FormattedLandlordOfferAmount { get; set; }

        public LettingsPropertyModel Property { get; set; }

        public int LatestOfferId { get; set; }

        public DateTime LatestOfferDate { get; set; }

        public bool ExpertNegotiating { get; set; }
        /// <summary>
        /// Both checks read OfferDetails, which must be set. A null TenantsOffer or
        /// LandlordsResponse gives false, as does an empty comment. The separate LandlordsResponse
        /// property on this model is not consulted.
        /// </summary>
        public bool HasOffererComment => !string.IsNullOrEmpty(this.OfferDetails.TenantsOffer?.Comment);
        public bool HasOffereeComment => !string.IsNullOrEmpty(this.OfferDetails.LandlordsResponse?.Comment);
    }
}
