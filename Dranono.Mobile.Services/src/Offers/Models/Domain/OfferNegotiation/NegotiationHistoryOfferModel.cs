/*
 * Represents one entry in an offer's negotiation history as deserialized from JSON, with display
 * properties built from it. The amount is formatted through a price formatter from the IoC
 * container, with the entry's own nullable rent frequency. Response text, colour and headline come
 * from OfferStatusConverter. The headline chosen depends on whose role the entry was recorded for.
 * SiteConfig has no JSON mapping and must be assigned after deserialization for the buyer headline
 * to receive it.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.SiteConfig;
using System;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class NegotiationHistoryOfferModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// BaseNegotiationModel.CanAcceptOffer compares this id with the primary offerer and the
        /// logged-in user.
        /// </summary>
        [JsonProperty("dranoNoUserId")]
        public int DranoNoUserId { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("isPbConnected")]
        public bool IsPbConnected { get; set; }

        [JsonProperty("expertNegotiating")]
        public bool ExpertNegotiating { get; set; }

        [JsonProperty("offerStatus")]
        public OfferStatus OfferStatus { get; set; }

        /// <summary>
        /// Non-empty comments on the offerer or offeree entry switch on HasOffererComment or
        /// HasOffereeComment in BaseNegotiationModel.
        /// </summary>
        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("alreadyAcceptedAnotherOffer")]
        public bool AlreadyAcceptedAnotherOffer { get; set; }

        /// <summary>
        /// Null for entries without a rent frequency. It is passed to the formatter unchanged, with
        /// no OnRequest-to-Monthly replacement as in the offer models.
        /// </summary>
        [JsonProperty("rentFrequency")]
        public RentFrequency? RentFrequency { get; set; }

        [JsonProperty("offerNegotiationUserRole")]
        public UserRole OfferNegotiationUserRole { get; set; }

        [JsonProperty("offerTenancyStatus")]
        public OfferTenancyStatus? OfferTenancyStatus { get; set; }

        [JsonProperty("actionedUserFullName")]
        public string ActionedUserFullName { get; set; }

        [JsonProperty("canOffereeNegotiate")]
        public bool CanOffereeNegotiate { get; set; }

        [JsonProperty("actionedByCurrentUser")]
        public bool ActionedByCurrentUser { get; set; }

        [JsonProperty("currentUserIsExpert")]
        public bool CurrentUserIsExpert { get; set; }

        /// <summary>
        /// Marked JsonIgnore, so it stays null after deserialization until code assigns it.
        /// </summary>
        [JsonIgnore]
        public ISiteConfig SiteConfig { get; set; }

        public string FormattedOfferAmount
        {
            get
            {
                var priceFormatter = IoC.Container.Get<IPriceFormatter>();
                return priceFormatter.From(Amount, RentFrequency);
            }
        }

        public string OfferResponse => OfferStatusConverter.OfferResponse(OfferStatus);

        public Color OfferStatusColour => OfferStatusConverter.OfferStatusColour(OfferStatus, false);

        public string OfferNegotiationHistoryHeadline
        {
            get
            {
                // Buyers get a headline that also uses SiteConfig, and landlords one that also
                // uses the tenancy status. Sellers get one from the status alone.
                switch (OfferNegotiationUserRole)
                {
                    case UserRole.Buyer:
                        return OfferStatusConverter.BuyerOfferNegotiationHistoryHeadline(OfferStatus, SiteConfig);
                    case UserRole.Seller:
                        return OfferStatusConverter.SellerOfferNegotiationHistoryHeadline(OfferStatus);
                    case UserRole.Landlord:
                        return OfferStatusConverter.LandlordOfferNegotiationStatusHeadline(OfferStatus, OfferTenancyStatus);
                    // Any other role yields an empty headline rather than an error.
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
