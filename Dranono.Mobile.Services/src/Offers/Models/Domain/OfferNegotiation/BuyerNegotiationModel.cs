/*
 * Extends the base negotiation model with the buyer's lawyer, additional details and previous
 * offer. It adds flags that decide when lawyer information may be shown.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class BuyerNegotiationModel : BaseNegotiationModel
    {
        public int OfferId { get; set; }

        public LawyerDetails Lawyer { get; set; }

        public BuyerAdditionalDetailsModel BuyerAdditionalDetails { get; set; }

        public DateTime? MoveInTimeFrameAsDate { get; set; }

        public NegotiationHistoryOfferModel PreviousBuyersOfferDetails { get; set; }

        public bool IsBuyerOwnLawyerEnabled { get; set; }

        /// <summary>
        /// A lawyer counts as present when it has a non-zero Id or is marked as deferred payment,
        /// even with Id 0.
        /// </summary>
        public bool BuyerHasLawyer =>
            Lawyer != null && (Lawyer.Id != 0 || Lawyer.IsDeferredPayment);

        public bool SellerHasLawyer { get; set; }

        public bool CanViewLawyerDetails
        {
            get
            {
                // Shows the details when a lawyer other than the default is set, or when the
                // own-lawyer option is on. If DefaultLawyer is null, any non-zero Id qualifies.
                // Otherwise the details show only when the offer is Accepted. Example: Lawyer.Id 5
                // equal to DefaultLawyer.Id 5 with the option off and status OfferMade gives
                // false.
                if ((Lawyer != null && Lawyer.Id != 0 &&
                     Lawyer.Id != DefaultLawyer?.Id)
                    || IsBuyerOwnLawyerEnabled)
                    return true;

                return OfferStatus == OfferStatus.Accepted;
            }
        }

        /// <summary>
        /// Requires an accepted or acceptable latest action plus lawyers on both sides.
        /// </summary>
        public bool BothPartiesHaveLawyer => 
            IsAcceptableOrAccepted && BuyerHasLawyer && SellerHasLawyer;
        public bool SellerPbConnected { get; set; }
    }
}
