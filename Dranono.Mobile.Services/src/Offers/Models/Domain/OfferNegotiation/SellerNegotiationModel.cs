/*
 * Extends the base negotiation model with lawyer state for a sale, gating the lawyer actions on
 * the offer status flags inherited from BaseNegotiationModel.
 */
namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class SellerNegotiationModel : BaseNegotiationModel
    {
        public bool BuyerHasLawyer { get; set; }

        public LawyerDetails Lawyer { get; set; }

        public BuyerAdditionalDetailsModel BuyerAdditionalDetails { get; set; }

        /// <summary>
        /// A lawyer record counts only if it has a non-zero Id or is on deferred payment. A null
        /// Lawyer counts as no lawyer.
        /// </summary>
        public bool SellerHasLawyer => Lawyer != null && (Lawyer.Id != 0 || Lawyer.IsDeferredPayment);
        public bool CanAddLawyerDetails => this.IsAcceptable && !this.SellerHasLawyer;
        public bool CanUpdateLawyerDetails => this.IsAcceptableOrAccepted && this.SellerHasLawyer;
        public bool CanViewLawyerDetails =>this.IsAcceptableOrAccepted && this.SellerHasLawyer;
        public bool BothPartiesHaveLawyer => IsAcceptableOrAccepted && BuyerHasLawyer && SellerHasLawyer;
        
        public bool ShowBuyingAgentDetails => false;

    }
}
