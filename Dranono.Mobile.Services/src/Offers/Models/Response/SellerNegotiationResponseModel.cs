/*
 * Seller-side negotiation view built on the base negotiation response. It adds the buyer's id and
 * name, additional buyers, buyer details, contact numbers for both sides, and a lawyer and default
 * lawyer. It also adds the buying agent, a valuation, and renegotiation state with previous buyer
 * and seller history entries. Both lawyer fields use LawyerDetailsResponseModel, and the previous
 * offers use OfferHistoryResponseModel.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class SellerNegotiationResponseModel : BaseNegotiationResponseModel
    {
        [JsonProperty("buyerId")]
        public int BuyerId { get; set; }

        [JsonProperty("buyerName")]
        public string BuyerName { get; set; }

        /// <summary>
        /// Each additional buyer is an OffererResponseModel, so FormattedFullName is available for
        /// it.
        /// </summary>
        [JsonProperty("additionalBuyers")]
        public ICollection<OffererResponseModel> AdditionalBuyers { get; set; }

        [JsonProperty("buyerAdditionalDetails")]
        public BuyerAdditionalDetailsResponseModel BuyerAdditionalDetails { get; set; }

        [JsonProperty("buyerHasLawyer")]
        public bool BuyerHasLawyer { get; set; }
        
        [JsonProperty("buyerContactNumber")]
        public string BuyerContactNumber { get; set; }
        
        [JsonProperty("sellerContactNumber")]
        public string SellerContactNumber { get; set; }
        
        [JsonProperty("lawyer")]
        public LawyerDetailsResponseModel Lawyer { get; set; }

        [JsonProperty("defaultLawyer")]
        public LawyerDetailsResponseModel DefaultLawyer { get; set; }

        [JsonProperty("isInAuctionLockdownPeriod")]
        public bool IsInAuctionLockdownPeriod { get; set; }

        /// <summary>
        /// BuyerAgentId and BuyingAgent are not linked here, so the id can be set while the agent
        /// object is null, or the reverse.
        /// </summary>
        [JsonProperty("buyerAgentId")]
        public int? BuyerAgentId { get; set; }

        [JsonProperty("buyingAgent")]
        public ExpertViewModel BuyingAgent { get; set; }

        [JsonProperty("hasDranonoPlus")]
        public bool HasDranonoPlus { get; set; }

        /// <summary>
        /// Nullable, so a missing valuation deserializes as null rather than 0.
        /// </summary>
        [JsonProperty("valuation")]
        public decimal? Valuation { get; set; }

        [JsonProperty("isSellerResponding")]
        public bool IsSellerResponding { get; set; }

        [JsonProperty("isRenegotiation")]
        public bool IsRenegotiation { get; set; }

        [JsonProperty("previousBuyersOfferDetails")]
        public OfferHistoryResponseModel PreviousBuyersOfferDetails { get; set; }

        [JsonProperty("previousSellersOfferDetails")]
        public OfferHistoryResponseModel PreviousSellersOfferDetails { get; set; }

        [JsonProperty("preventRenegotiation")]
        public bool PreventRenegotiation { get; set; }
    }
}
