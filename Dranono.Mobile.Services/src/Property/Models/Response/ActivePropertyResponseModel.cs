/*
 * Describes one active property as returned in JSON, with each member bound by Newtonsoft.Json to
 * the camelCase key named in its JsonProperty attribute. Nullable price, date and rent-frequency
 * members can come back empty, while the flag members fall back to false when their key is
 * missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class ActivePropertyResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// Null when the property has no publish date; the demo data for active properties leaves
        /// it unset.
        /// </summary>
        [JsonProperty("published")]
        public DateTime? Published { get; set; }

        [JsonProperty("price")]
        public decimal? Price { get; set; }

        [JsonProperty("priceText")]
        public string PriceText { get; set; }

        /// <summary>
        /// MinPrice and MaxPrice stay null when the payload carries no price range.
        /// </summary>
        [JsonProperty("minPrice")]
        public decimal? MinPrice { get; set; }

        [JsonProperty("maxPrice")]
        public decimal? MaxPrice { get; set; }

        [JsonProperty("rentFrequency")]
        public RentFrequency? RentFrequency { get; set; }

        /// <summary>
        /// Left null when the key is absent, which is different from an empty sequence.
        /// </summary>
        [JsonProperty("images")]
        public IEnumerable<PropertyImageModel> Images { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("isDiy")]
        public bool IsDiy { get; set; }

        [JsonProperty("hasOtherProperties")]
        public bool HasOtherProperties { get; set; }

        /// <summary>
        /// Not nullable, so a missing key leaves the enum's zero value, and a JSON null for this
        /// key fails deserialization.
        /// </summary>
        [JsonProperty("priceQualifier")]
        public PriceQualifier PriceQualifier { get; set; }

        [JsonProperty("closingDate")]
        public DateTime? ClosingDate { get; set; }

        [JsonProperty("valuationPrice")]
        public decimal? ValuationPrice { get; set; }

        [JsonProperty("hasMarketingReport")]
        public bool HasMarketingReport { get; set; }

        [JsonProperty("hasBoardOrdered")]
        public bool HasBoardOrdered { get; set; }

        [JsonProperty("isScottishSaleProperty")]
        public bool IsScottishSaleProperty { get; set; }
    }
}
