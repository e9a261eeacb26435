/*
 * Carries the negotiation state of one offer as read by Newtonsoft.Json, with each property bound
 * to the JSON key named in its JsonProperty attribute. It covers the property, the two experts,
 * status flags, history entries, extras and the seller. BuyerNegotiationResponseModel extends it
 * with buyer-side fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class BaseNegotiationResponseModel
    {
        [JsonProperty("property")]
        public NegotiationPropertyModel Property { get; set; }
        
        [JsonProperty("expert")]
        public ExpertResponseModel Expert { get; set; }

        [JsonProperty("negotiationExpert")]
        public ExpertResponseModel NegotiationExpert { get; set; }

        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        [JsonProperty("offerStatus")]
        public OfferStatus OfferStatus { get; set; }

        [JsonProperty("alreadyAccepted")]
        public bool AlreadyAccepted { get; set; }

        [JsonProperty("canOffereeNegotiate")]
        public bool CanOffereeNegotiate { get; set; }

        [JsonProperty("offerHistories")]
        public ICollection<OfferHistoryResponseModel> OfferHistories { get; set; }
        
        [JsonProperty("extras")]
        public ICollection<PropertyListingExtraResponseModel> Extras { get; set; }

        [JsonProperty("sellerId")]
        public int SellerId { get; set; }

        [JsonProperty("sellerName")]
        public string SellerName { get; set; }
        
        [JsonProperty("canWithdrawOffer")]
        public bool CanWithdrawOffer { get; set; }

        [JsonProperty("consideredSold")]
        public bool ConsideredSold { get; set; }

        /// <summary>
        /// Nullable, so a missing or null key leaves it null rather than 0.
        /// BuyerNegotiationResponseModel declares its own int property with this name, and that one
        /// hides this one when the object is used through that type.
        /// </summary>
        [JsonProperty("lastOfferHistoryId")]
        public int? LastOfferHistoryId { get; set; }
    }
}
