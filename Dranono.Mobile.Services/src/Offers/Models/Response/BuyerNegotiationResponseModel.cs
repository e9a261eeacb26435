/*
 * Extends the base negotiation response with what a buyer's view needs: extra details, co-buyers,
 * the chosen and default lawyer, the buyer's identity, the previous offer, and flags about the
 * seller's lawyer and connection.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class BuyerNegotiationResponseModel : BaseNegotiationResponseModel
    {
        [JsonProperty("buyerAdditionalDetails")]
        public BuyerAdditionalDetailsResponseModel BuyerAdditionalDetails { get; set; }
        
        [JsonProperty("additionalBuyers")]
        public ICollection<OffererResponseModel> AdditionalBuyers { get; set; }

        [JsonProperty("lawyer")]
        public LawyerDetailsResponseModel Lawyer { get; set; }
        
        [JsonProperty("defaultLawyer")]
        public LawyerDetailsResponseModel DefaultLawyer { get; set; }
        
        [JsonProperty("buyerId")]
        public int BuyerId { get; set; }

        [JsonProperty("buyerName")]
        public string BuyerName { get; set; }
        
        /// <summary>
        /// Redeclares the base's nullable LastOfferHistoryId as int under the same JSON key, which
        /// hides the base member. Through this type a missing key reads as 0, while code holding
        /// the object as BaseNegotiationResponseModel sees the base property.
        /// </summary>
        [JsonProperty("lastOfferHistoryId")]
        public int LastOfferHistoryId { get; set; }

        [JsonProperty("previousBuyersOfferDetails")]
        public NegotiationHistoryOfferModel PreviousBuyersOfferDetails { get; set; }
        
        [JsonProperty("isBuyerOwnLawyerEnabled")]
        public bool IsBuyerOwnLawyerEnabled { get; set; }

        [JsonProperty("sellerHasLawyer")]
        public bool SellerHasLawyer { get; set; }

        [JsonProperty("sellerPbConnected")]
        public bool SellerPbConnected { get; set; }
    }
}
