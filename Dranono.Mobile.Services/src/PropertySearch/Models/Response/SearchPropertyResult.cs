/*
 * Holds one property from a search response, filled from JSON by the names in the JsonProperty
 * attributes, plus derived text for display. The formatted members build strings from the raw
 * fields: the title gets a capital first letter, prices go through an IPriceFormatter resolved
 * from the IoC container on each read, and the status text follows a fixed priority over ToLet,
 * Sold, UnderOffer and ClosingDate. Nested types hold the expert, the feature counts and the image
 * links, where the large image link is derived from the medium one.
 */
using System.Linq;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.PropertySearch.Models.Interfaces;
using System;

namespace Dranono.Mobile.Services.PropertySearch.Models.Response
{
    public class SearchPropertyResult : IPropertySearchResultBaseItem
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("shortAddress")]
        public string ShortAddress { get; set; }

        [JsonProperty("marketPrice")]
        public decimal MarketPrice { get; set; }

        [JsonProperty("image")]
        public PropertySearchImage Image { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("priceQualifier")]
        public string PriceQualifier { get; set; }

        [JsonProperty("rentFrequency")]
        public string RentFrequency { get; set; }

        [JsonProperty("hasExtras")]
        public bool HasExtras { get; set; }

        [JsonProperty("underOffer")]
        public bool UnderOffer { get; set; }

        [JsonProperty("sold")]
        public bool Sold { get; set; }

        [JsonProperty("listingUrl")]
        public string ListingUrl { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("bedrooms")]
        public int? Bedrooms { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("distance")]
        public double? Distance { get; set; }

        [JsonProperty("closingDate")]
        public DateTime? ClosingDate { get; set; }

        [JsonProperty("style")]
        public string Style { get; set; }

        [JsonProperty("priceText")]
        public string PriceText { get; set; }

        [JsonProperty("minimalAdvertPrice")]
        public decimal? MinimalAdvertPrice { get; set; }

        [JsonProperty("maximalAdvertPrice")]
        public decimal? MaximalAdvertPrice { get; set; }


        [JsonProperty("expert")]
        public ExpertData Expert { get; set; }

        [JsonProperty("propertyFeatures")]
        public Features PropertyFeatures { get; set; }

        /// <summary>
        /// Never null, so the "POA" comparison below does not have to deal with a missing
        /// qualifier.
        /// </summary>
        public string ExtendedPriceQualifier => PriceQualifier ?? string.Empty;

        public string FormattedTitle
        {
            get
            {
                // Uppercases only the first character and keeps the rest as sent, so "flat in
                // town" becomes "Flat in town"; a null or empty title gives an empty string.
                return string.IsNullOrEmpty(Title) ? string.Empty : (Title.First().ToString().ToUpper() + Title.Substring(1));
            }
        }

        /// <summary>
        /// A "POA" qualifier returns that text and skips the price formatter entirely; any other
        /// qualifier formats MarketPrice.
        /// </summary>
        public string FormattedMarketingPrice =>
            ExtendedPriceQualifier == "POA"
                ? "POA"
                : IoC.Container.Get<IPriceFormatter>().From(MarketPrice, RentFrequency == null ? RentFrequency : "pcm");


        /// <summary>
        /// Returns a string representation of the current status of the property. Sold -> Let agreed -> Sold STC ->  Under Offer -> Closing Date Set
        /// </summary>
        public string PropertyStatusDescriptor
        {
            // Checks run in this order and the first match wins, so a sold property that is also
            // under offer reports "Sold Subject to Contract (SSTC)", and a sold property to let
            // reports "Let agreed" rather than the sold text. With no flag set and no ClosingDate
            // the result is empty.
            get
            {
                if (ToLet && Sold) //sold and let
                {
                    return "Let agreed";
                }

                if (Sold)
                {
                    return "Sold Subject to Contract (SSTC)";
                }

                if (UnderOffer)
                {
                    return "Under Offer";
                }


                if (!Sold && ClosingDate.HasValue)
                {
                    return "Closing Date Set";
                }

                return string.Empty;
            }
        }

        public bool HidePropertyStatusDescriptor
        {
            get
            {
                // True exactly when PropertyStatusDescriptor returns empty text, since its other
                // results are never blank.
                return string.IsNullOrWhiteSpace(PropertyStatusDescriptor);
            }
        }

        public bool IsScottish { get { return false; } }

        public string FormattedPriceText { get {
                // Resolves the formatter from the container on every read and passes the market
                // price, the advert price range and the raw price text, with the two trailing
                // arguments fixed as null and an empty string.
                return IoC.Container.Get<IPriceFormatter>().From(MarketPrice, MinimalAdvertPrice, MaximalAdvertPrice, PriceText, null,"");
            }
        }

        public bool ShowPropertyIcons
        {
            get
            {
                return false;
            }
        }

        public class ExpertData
        {
            [JsonProperty("forename")]
            public string Forename { get; set; }

            [JsonProperty("pictureUrl")]
            public string PictureUrl { get; set; }

            [JsonProperty("surname")]
            public string Surname { get; set; }
        }

        /// <summary>
        /// The counts are nullable, so a count missing from the JSON stays null rather than reading
        /// as zero.
        /// </summary>
        public class Features
        {
            [JsonProperty("bathrooms")]
            public int? Bathrooms { get; set; }

            [JsonProperty("bedrooms")]
            public int? Bedrooms { get; set; }

            [JsonProperty("carSpaces")]
            public int? CarSpaces { get; set; }

            [JsonProperty("receptions")]
            public int? Receptions { get; set; }
        }

        public class PropertySearchImage
        {
            [JsonProperty("mediumImage")]
            public string MediumImage { get; set; }

            [JsonProperty("largeImage")]
            public string LargeImage
            {
                // Has no setter, so its value always comes from MediumImage: every "/medium/"
                // segment becomes "/large/", e.g. ".../medium/1.jpg" gives ".../large/1.jpg". A
                // null or empty MediumImage is returned unchanged, as is a link without that
                // segment.
                get
                {
                    return string.IsNullOrEmpty(MediumImage) ? MediumImage : MediumImage.Replace("/medium/", "/large/");
                }
            }

            [JsonProperty("thumbnail")]
            public string Thumbnail { get; set; }

            [JsonProperty("title")]
            public string Title { get; set; }

            [JsonProperty("imageCount")]
            public int ImageCount { get; set; }
        }
    }
}
