/*
 * Shapes a lettings offer for the landlord's side of a negotiation by combining the offer details,
 * tenant details, history and property with flags the caller sets. Display text and colour come
 * from OfferStatusConverter, keyed on OfferStatus and, where used, OfferTenancyStatus and the
 * property region. The computed permissions read OfferStatus and ExpertNegotiating, so both must
 * be set before binding. While an expert negotiates, each computed Can flag and IsAwaitingResponse
 * reads false.
 */
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Landlord
{
    public class LandlordNegotiationModelV2
    {
        public OfferStatus OfferStatus { get; set; }
        public string OfferNegotiationStatus
        {
            get 
            {
                // The Scotland flag is true only when Property is set and its region is Scotland.
                // A null Property or a null region lifts the comparison to false, so the converter
                // then receives false.
                return OfferStatusConverter.LandlordOfferNegotiationStatus(this.OfferStatus, this.OfferTenancyStatus,
                    this.Property?.PropertyRegion == RegionType.Scotland);
            }
        }
        public string OfferNegotiationStatusHeadline 
        {
            get 
            {
                // Unlike the status text above, the headline takes no region flag.
                return OfferStatusConverter.LandlordOfferNegotiationStatusHeadline(this.OfferStatus, this.OfferTenancyStatus);
            }
        }

        public string OfferResponse => OfferStatusConverter.OfferResponse(this.OfferStatus);

        public LettingsOfferDetailsModel OfferDetails { get; set; }

        public TenantsOfferDetailsModel TenantDetails { get; set; }

        public List<LettingsOfferHistoryModel> OfferHistory { get; set; }

        public OfferTenancyStatus? OfferTenancyStatus { get; set; }

        public bool IsReferencingPaid { get; set; }

        public bool CanShowCounterOffer { get; set; }

        public bool CanWithdrawAcceptance { get; set; }

        public bool CanNegotiate { get; set; }

        public TenantOfferDetailModel MainTenant { get; set; }

        public string FormattedTenantOfferAmount { get; set; }

        public string FormattedLandlordOfferAmount { get; set; }

        public LettingsPropertyModel Property { get; set; }

        public int LatestOfferId { get; set; }

        public DateTime LatestOfferDate { get; set; }

        public Color OfferStatusColour => OfferStatusConverter.OfferStatusColour(this.OfferStatus);

        public ExpertModel NegotiationExpert { get; set; }

        public bool ExpertNegotiating { get; set; }

        /// <summary>
        /// Rejecting needs both that referencing has been paid and that the landlord is negotiating
        /// personally.
        /// </summary>
        public bool CanRejectApplication => !ExpertNegotiating && IsReferencingPaid;

        public ICollection<TenantOfferDetailModel> AdditionalOfferers { get; set; }

        public int SellerId { get; set; }

        public bool IsPbConnected => this.OfferDetails.TenantsOffer.IsPbConnected;

        /// <summary>
        /// The null-conditional on TenantsOffer treats a missing offer like an empty comment, but
        /// OfferDetails itself must be set.
        /// </summary>
        public bool HasOffererComment => !string.IsNullOrEmpty(this.OfferDetails.TenantsOffer?.Comment);
        public bool HasOffereeComment => !string.IsNullOrEmpty(this.OfferDetails.LandlordsResponse?.Comment);

        
        public bool IsAccepted => this.OfferStatus == OfferStatus.Accepted;
        public bool IsAcceptable => this.OfferStatus == OfferStatus.Acceptable;
        public bool IsAcceptableOrAccepted => this.IsAccepted || this.IsAcceptable;

        public bool CanWithdrawCounterOffer => !this.ExpertNegotiating && this.OfferStatus == OfferStatus.CounterOfferMade;
        public bool IsAwaitingResponse => !this.ExpertNegotiating &&
                                          (this.OfferStatus == OfferStatus.OfferMade ||
                                           this.OfferStatus == OfferStatus.OfferUpdated ||
                                           this.OfferStatus == OfferStatus.WithdrawAcceptance);
        /// <summary>
        /// IsAwaitingResponse already excludes Declined, so these checks leave only OfferMade and
        /// OfferUpdated. A WithdrawAcceptance offer is therefore awaiting response, yet CanRespond
        /// is false and CanRenegotiateOffer is true for it instead.
        /// </summary>
        public bool CanRespond => !this.ExpertNegotiating && this.IsAwaitingResponse &&
                                  this.OfferStatus != OfferStatus.Declined &&
                                  this.OfferStatus != OfferStatus.WithdrawAcceptance;

        /// <summary>
        /// Declined and WithdrawAcceptance lead here, while WithdrawCounterOffer has its own flag
        /// below.
        /// </summary>
        public bool CanRenegotiateOffer => !this.ExpertNegotiating && (this.OfferStatus == OfferStatus.Declined ||
                                 this.OfferStatus == OfferStatus.WithdrawAcceptance);

        public bool CanRenegotiateWithdrawnOffer => !this.ExpertNegotiating && OfferStatus == OfferStatus.WithdrawCounterOffer;

        public bool IsCounterOfferWithdrawn => this.OfferStatus == OfferStatus.WithdrawCounterOffer;

        /// <summary>
        /// An expert Id of -1 marks that no expert is assigned. NegotiationExpert must be non-null
        /// for this to evaluate.
        /// </summary>
        public bool HasExpert => NegotiationExpert.Id != -1;
        public bool NegotiatingPersonally => !ExpertNegotiating;

        public bool ShowTraderType { get; set; }
    }
}
