/*
 * Models what a buyer needs when making an offer: a property summary, the buyer's contacts,
 * co-buyers, extra details, the default lawyer and dates, plus the nested types these use.
 * PropertyDetailsModel pairs price text with a qualifier. Setting PriceText also sets
 * PriceQualifierText. Reading FormattedMarketPrice tries the market price first, then an
 * advertised range, then PriceText, and clears the qualifier only in that last case.
 * SetOfferLawyer copies a LawyerModel's contact fields into a shape that adds the offer id and a
 * default-lawyer flag.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;
using Dranono.Mobile.Services.Common.Formatters;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class BuyerOfferResponseModel
    {
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft binds it by its member name.
        /// </summary>
        public bool OfferAlreadySubmittedForProperty { get; set; }
        
        [JsonProperty("property")] 
        public PropertyDetailsModel Property { get; set; }

        [JsonProperty("buyerDetails")] 
        public BuyerModel BuyerDetails { get; set; }

        [JsonProperty("buyers")] 
        public List<BuyersModel> Buyers { get; set; }

        [JsonProperty("buyerAdditionalDetails")]
        public BuyerAdditionalDetailsModel BuyerAdditionalDetails { get; set; }

        [JsonProperty("sellerPbConnected")] 
        public bool SellerPbConnected { get; set; }

        [JsonProperty("defaultLawyer")] 
        public LawyerModel DefaultLawyer { get; set; }

        [JsonProperty("closingDate")] 
        public DateTime? ClosingDate { get; set; }

        [JsonProperty("isBuyerProfileComplete")]
        public bool IsBuyerProfileComplete { get; set; }  

        [JsonProperty("previousShowingExpertId")]
        public int? PreviousShowingExpertId { get; set; }

        public class PropertyDetailsModel
        {
            /// <summary>
            /// Backing field that lets the PriceText setter also copy the value into
            /// PriceQualifierText.
            /// </summary>
            private string _priceText;

            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("address")]
            public string Address { get; set; }

            [JsonProperty("imageUrl")]
            public string ImageUrl { get; set; }

            [JsonProperty("marketPrice")]
            public decimal? MarketPrice { get; set; }

            [JsonProperty("minAdvertPrice")]
            public decimal? MinAdvertPrice { get; set; }

            [JsonProperty("maxAdvertPrice")]
            public decimal? MaxAdvertPrice { get; set; }

            /// <summary>
            /// Has no JSON key attribute. Each assignment overwrites PriceQualifierText, so a
            /// separate qualifier has to be set after this, not before.
            /// </summary>
            public string PriceText
            {
                get
                {
                    return _priceText;
                }
                set
                {
                    _priceText = value;
                    PriceQualifierText = value;
                }
            }

            /// <summary>
            /// Follows PriceText on each assignment and is emptied when FormattedMarketPrice falls
            /// back to PriceText.
            /// </summary>
            public string PriceQualifierText { get; set; }

            [JsonProperty("regionType")]
            public RegionType RegionType { get; set; }

            [JsonProperty("closingDate")]
            public DateTime? ClosingDate { get; set; }

            [JsonProperty("otherNotesOfInterestCount")]
            public int OtherNotesOfInterestCount { get; set; }
            
            [JsonProperty("maxFutureConfirmedViewing")]
            public DateTime? MaxFutureConfirmedViewing { get; set; }

            [JsonProperty("lastActionCompleted")]
            public string LastActionCompleted { get; set; }

            [JsonProperty("methodOfSale")]
            public string MethodOfSale { get; set; }

            [JsonProperty("auctionDate")] 
            public DateTime? AuctionDate { get; set; }

            [JsonProperty("shoppingCart")]
            public string ShoppingCart { get; set; }

            [JsonProperty("timeZone")]
            public IanaTimeZone TimeZone { get; set; }

            /// <summary>
            /// This getter has a side effect, since it can clear PriceQualifierText. Newtonsoft
            /// serializes public read-only properties by default, so serializing this model also
            /// runs the getter and resolves the formatter.
            /// </summary>
            public string FormattedMarketPrice
            {
                get
                {
                    // The formatter is fetched from the IoC container on every read rather than
                    // held in a field.
                    var priceFormatter = IoC.Container.Get<IPriceFormatter>();

                    // A positive market price wins, while null or 0 falls through. E.g.
                    // MarketPrice 250000 returns the formatter's text for 250000 and leaves the
                    // qualifier untouched.
                    if (MarketPrice != null && MarketPrice > 0)
                    {
                        return priceFormatter.From(MarketPrice.Value);
                    }

                    // Comparisons on nullable decimals are false when the value is null, so both
                    // ends must be present and positive. E.g. min 240000 and max 260000 give the
                    // two formatted values joined by " - ", while a min alone falls through.
                    if (MinAdvertPrice > 0 && MaxAdvertPrice > 0)
                    {
                        var minAdvertPriceText = priceFormatter.From(MinAdvertPrice.Value);
                        var maxAdvertPriceText = priceFormatter.From(MaxAdvertPrice.Value);
                        return $"{minAdvertPriceText} - {maxAdvertPriceText}";
                    }

                    // Reached only when no price is usable. Clearing the qualifier means the
                    // fallback text is shown without one, and the return is null if PriceText was
                    // never set.
                    PriceQualifierText = string.Empty;
                    return PriceText;
                }
            }
        }

        /// <summary>
        /// The buyer's phone numbers, one string per kind of line.
        /// </summary>
        public class BuyerModel
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("homeTelephone")]
            public string HomeTelephone { get; set; }

            [JsonProperty("mobile")]
            public string Mobile { get; set; }

            [JsonProperty("otherTelephone")]
            public string OtherTelephone { get; set; }
        }

        /// <summary>
        /// One entry of Buyers, with the full name and its separate parts kept side by side.
        /// </summary>
        public class BuyersModel
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("forename")]
            public string Forename { get; set; }

            [JsonProperty("middlename")]
            public string Middlename { get; set; }

            [JsonProperty("surname")]
            public string Surname { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("phone")]
            public string Phone { get; set; }

            [JsonProperty("dateOfBirth")]
            public DateTime? DateOfBirth { get; set; }
        }

        /// <summary>
        /// Id is nullable, so JSON without an id still deserializes. The three flags at the end are
        /// not carried over by SetOfferLawyer.
        /// </summary>
        public class LawyerModel
        {
            [JsonProperty("id")]
            public int? Id { get; set; }

            [JsonProperty("firm")]
            public string Firm { get; set; }

            [JsonProperty("line1")]
            public string Line1 { get; set; }

            [JsonProperty("line2")]
            public string Line2 { get; set; }

            [JsonProperty("town")]
            public string Town { get; set; }

            [JsonProperty("county")]
            public string County { get; set; }

            [JsonProperty("postcode")]
            public string Postcode { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("reference")]
            public string Reference { get; set; }

            [JsonProperty("telephone")]
            public string Telephone { get; set; }

            [JsonProperty("hasUnlockedEzieLawyer")]
            public bool HasUnlockedEzieLawyer { get; set; }

            [JsonProperty("isDeferredPayment")]
            public bool IsDeferredPayment { get; set; }

            [JsonProperty("hasGetQuoteBanner")]
            public bool HasGetQuoteBanner { get; set; }
        }

        /// <summary>
        /// Pairs a lawyer's contact fields with an offer id and whether the default lawyer is used.
        /// </summary>
        public class SetOfferLawyer
        {
            /// <summary>
            /// laywer must be non-null, or the first field read throws NullReferenceException. Only
            /// contact fields are copied, so the lawyer's Id and its three flags are left out.
            /// </summary>
            public SetOfferLawyer(LawyerModel laywer, int offerId, bool useDefaultLaywer)
            {
                OfferId = offerId;
                Firm = laywer.Firm;
                Line1 = laywer.Line1;
                Line2 = laywer.Line2;
                Town = laywer.Town;
                County = laywer.County;
                Postcode = laywer.Postcode;
                Name = laywer.Name;
                Email = laywer.Email;
                Telephone = laywer.Telephone;
                Reference = laywer.Reference;
                UseDefaultLawyer = useDefaultLaywer;
            }

            [JsonProperty("offerId")]
            public int OfferId { get; set; }

            [JsonProperty("firm")]
            public string Firm { get; set; }

            [JsonProperty("line1")]
            public string Line1 { get; set; }

            [JsonProperty("line2")]
            public string Line2 { get; set; }

            [JsonProperty("town")]
            public string Town { get; set; }

            [JsonProperty("county")]
            public string County { get; set; }

            [JsonProperty("postcode")]
            public string Postcode { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("telephone")]
            public string Telephone { get; set; }

            [JsonProperty("reference")]
            public string Reference { get; set; }

            /// <summary>
            /// Comes straight from the constructor argument, independent of the copied fields.
            /// </summary>
            [JsonProperty("useDefaultLawyer")]
            public bool UseDefaultLawyer { get; set; }
        }
    }
}
