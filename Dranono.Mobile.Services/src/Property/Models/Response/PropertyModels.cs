/*
 * Response models for property data: street view and map positioning, features, pricing, tenure
 * costs, sold-property summaries and tracked-property search results. Most fields are nullable so
 * a missing value stays distinct from zero or false. TrackedPropertiesResponseModel wraps a list
 * of TrackedPropertySearchResponseModel together with base metadata. Each search result also
 * exposes display-only computed properties marked JsonIgnore. Two of them resolve an
 * IPriceFormatter from the IoC container on every read, so a formatter must be registered before
 * those properties are read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    /// <summary>
    /// All positioning values are nullable, so any can be absent; HideStreetview is a nullable
    /// bool, so null stays distinct from false.
    /// </summary>
    public class StreetViewDataModel
    {
        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public decimal? Pitch { get; set; }

        public decimal? Heading { get; set; }

        public string Postcode { get; set; }

        public decimal? Zoom { get; set; }

        public decimal? MapLongitude { get; set; }

        public decimal? MapLatitude { get; set; }

        public bool? HideStreetview { get; set; }
    }

    public class PropertyFeatures
    {
        public int? Bathrooms { get; set; }

        public int? Bedrooms { get; set; }

        public int? CarSpaces { get; set; }

        public decimal? LandArea { get; set; }

        public string LandAreaUnit { get; set; }

        public decimal? PropertyArea { get; set; }

        public int? Receptions { get; set; }
    }

    public class PropertyPrice
    {
        public decimal? MarketPrice { get; set; }

        /// <summary>
        /// The range object can itself be null, in addition to its two nullable bounds.
        /// </summary>
        public PriceRange PriceRange { get; set; }

        public string PriceText { get; set; }
    }

    public class PriceRange
    {
        public decimal? MinMarketPrice { get; set; }
        public decimal? MaxMarketPrice { get; set; }
    }

    public class PropertyTenureDetails
    {
        public TaxBand? TaxBand { get; set; }
        public decimal? CouncilTaxRateAnnualAmount { get; set; }
        public decimal? ServiceChargeAnnualAmount { get; set; }
        public int? ServiceChargeReviewPeriodYears { get; set; }
        public decimal? GroundRentAnnualAmount { get; set; }
        public int? GroundRentReviewPeriodYears { get; set; }
        public DateTime? LeaseEndDate { get; set; }
        /// <summary>
        /// Stored alongside LeaseEndDate; nothing in this class derives one from the other or keeps
        /// them consistent.
        /// </summary>
        public int? YearsLeftOnLease { get; set; }
        public int? SharedOwnershipPercentage { get; set; }
        public decimal? SharedOwnershipMonthlyPayment { get; set; }
    }

    /// <summary>
    /// Adds a list of value and label string pairs to the base metadata under the "listingSubTypes"
    /// key.
    /// </summary>
    public class SearchResultMetaData : MetaDataResponseModel
    {
        [JsonProperty("listingSubTypes")] 
        public List<ListingSubType> ListingSubTypes { get; set; }
    }

    public class ListingSubType
    {
        [JsonProperty("value")] 
        public string Value { get; set; }

        [JsonProperty("label")] 
        public string Label { get; set; }
    }

    /// <summary>
    /// Most members are non-nullable, so a key missing from the JSON leaves the default: 0 for Id,
    /// OfferId and OfferAmount, DateTime.MinValue for OfferAcceptedDate and false for each flag.
    /// </summary>
    public class SoldPropertyResponseModel
    {
        [JsonProperty("id")] 
        public int Id { get; set; }

        [JsonProperty("address")] 
        public string Address { get; set; }

        [JsonProperty("offerId")] 
        public int OfferId { get; set; }

        [JsonProperty("offerAcceptedDate")] 
        public DateTime OfferAcceptedDate { get; set; }

        [JsonProperty("offerAmount")] 
        public decimal OfferAmount { get; set; }

        [JsonProperty("buyerName")] 
        public string BuyerName { get; set; }

        [JsonProperty("imageUrl")] 
        public string ImageUrl { get; set; }

        [JsonProperty("epcFilename")] 
        public string EpcFilename { get; set; }

        [JsonProperty("hasOtherProperties")] 
        public bool HasOtherProperties { get; set; }

        [JsonProperty("lastActionCompleted")] 
        public WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("isUnderOffer")] 
        public bool IsUnderOffer { get; set; }

        [JsonProperty("isForceSold")] 
        public bool IsForceSold { get; set; }

        [JsonProperty("showNopsDocument")] 
        public bool ShowNopsDocument { get; set; }

        [JsonProperty("listingId")] 
        public string ListingId { get; set; }

        [JsonProperty("showSellingTools")] 
        public bool ShowSellingTools { get; set; }
    }

    /// <summary>
    /// Wrapper holding the result list under "properties" and its metadata under
    /// "propertiesMetaData".
    /// </summary>
    public class TrackedPropertiesResponseModel
    {
        [JsonProperty("properties")]
        public IList<TrackedPropertySearchResponseModel> Properties { get; set; }

        [JsonProperty("propertiesMetaData")]
        public MetaDataResponseModel PropertiesMetaData { get; set; }
    }

    public class TrackedPropertySearchResponseModel
    {
        /// <summary>
        /// Images starts as an empty list so it is non-null when the JSON has no "images" key; by
        /// default Newtonsoft adds deserialised items into this existing list.
        /// </summary>
        public TrackedPropertySearchResponseModel()
        {
            Images = new List<TrackedPropertySearchImageModel>();
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("shortAddress")]
        public string ShortAddress { get; set; }

        [JsonProperty("marketPrice")]
        public decimal? MarketPrice { get; set; }

        [JsonProperty("priceQualifier")]
        public string PriceQualifier { get; set; }

        [JsonProperty("images")]
        public IList<TrackedPropertySearchImageModel> Images { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("rentFrequency")]
        public string RentFrequency { get; set; }

        [JsonProperty("hasExtras")]
        public bool HasExtras { get; set; }

        [JsonProperty("underOffer")]
        public bool UnderOffer { get; set; }

        [JsonProperty("sold")]
        public bool Sold { get; set; }

        [JsonProperty("closingDate")]
        public DateTime? ClosingDate { get; set; }

        [JsonProperty("regionType")]
        public RegionType? RegionType { get; set; }

        [JsonProperty("loggedInUserHasNoteOfInterest")]
        public bool LoggedInUserHasNoteOfInterest { get; set; }

        [JsonProperty("viewed")]
        public bool Viewed { get; set; }

        [JsonProperty("priceText")]
        public string PriceText { get; set;}

        /// <summary>
        /// Advert price bounds are whole-number ints, unlike the decimal MarketPrice;
        /// FormattedPriceText passes all of them to the formatter.
        /// </summary>
        [JsonProperty("minimalAdvertPrice")]
        public int? MinimalAdvertPrice { get; set; }

        [JsonProperty("maximalAdvertPrice")]
        public int? MaximalAdvertPrice { get; set; }

        [JsonProperty("fullUrl")]
        public string FullUrl { get; set; }

        [JsonProperty("expert")]
        public ExpertData Expert { get; set; }

        [JsonProperty("propertyFeatures")]
        public Features PropertyFeatures { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        /// <summary>
        /// Returns "POA" when the qualifier is exactly "POA", compared case-sensitively. Otherwise
        /// it resolves IPriceFormatter from the container and formats MarketPrice, with a null
        /// price passed as 0 through GetValueOrDefault. JsonIgnore keeps this and the other
        /// computed members out of serialisation.
        /// </summary>
        [JsonIgnore]
        public string FormattedMarketingPrice => PriceQualifier != "POA"
            ? InversionOfControl.IoC.Container.Get<Common.Formatters.IPriceFormatter>().From(MarketPrice.GetValueOrDefault(), RentFrequency == null ? RentFrequency : "pcm")
            : "POA";

        /// <summary>
        /// A null qualifier becomes an empty string for display.
        /// </summary>
        [JsonIgnore]
        public string ExtendedPriceQualifier => PriceQualifier ?? string.Empty;

        /// <summary>
        /// Passes all four raw values, nulls included, to the formatter's four-argument From
        /// overload; the choice between a single price, a range or the text is made there.
        /// </summary>
        [JsonIgnore]
        public string FormattedPriceText =>
            InversionOfControl.IoC.Container.Get<Common.Formatters.IPriceFormatter>().From(
                MarketPrice,
                MinimalAdvertPrice,
                MaximalAdvertPrice,
                PriceText);

        /// <summary>
        /// Example: ToLet false gives "Sold STC" and ToLet true gives "LET AGREED"; only ToLet
        /// decides the text.
        /// </summary>
        [JsonIgnore]
        public string SoldBadgeText => !ToLet ? "Sold STC" : "LET AGREED";

        /// <summary>
        /// A user who has a note of interest sees "Withdraw"; anyone else sees "Remove".
        /// </summary>
        [JsonIgnore]
        public string RemoveText => !LoggedInUserHasNoteOfInterest ? "Remove" : "Withdraw";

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
        /// Nested subset holding only three room counts, distinct from the top-level
        /// PropertyFeatures class with more fields.
        /// </summary>
        public class Features
        {
            [JsonProperty("bedrooms")]
            public int? Bedrooms { get; set; }

            [JsonProperty("receptions")]
            public int? Receptions { get; set; }

            [JsonProperty("bathrooms")]
            public int? Bathrooms { get; set; }
        }
    }
    
    /// <summary>
    /// One image entry; ImageCount is carried on each image rather than on the parent list.
    /// </summary>
    public class TrackedPropertySearchImageModel
    {
        [JsonProperty("mediumImage")]
        public string MediumImage { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("imageCount")]
        public int ImageCount { get; set; }
    }
}
