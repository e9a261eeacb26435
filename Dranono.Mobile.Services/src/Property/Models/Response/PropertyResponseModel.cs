/*
 * Maps a property's address, price, letting, workflow and time zone data from JSON. Its one
 * computed member builds a display address from the address lines when the combined Address string
 * is empty.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class PropertyResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("rentFrequency")]
        public RentFrequency? RentFrequency { get; set; }

        [JsonProperty("marketPrice")]
        public decimal MarketPrice { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("lastActionCompleted")]
        public WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("priceQualifier")]
        public PriceQualifier PriceQualifier { get; set; }

        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        [JsonProperty("publishDate")]
        public System.DateTime? PublishDate { get; set; }

        [JsonProperty("cbStatusDate")]
        public System.DateTime? CbStatusDate { get; set; }

        [JsonProperty("hasAccompaniedViewings")]
        public bool HasAccompaniedViewings { get; set; }

        [JsonProperty("primaryImageUrl")]
        public string PrimaryImageUrl { get; set; }

        [JsonProperty("regionType")]
        public string RegionType { get; set; }

        /// <summary>
        /// This returns Address when it is non-empty. Otherwise it joins Line1, Line2, Town and
        /// Postcode, leaving out County and Country. For example, Line1 "1 High St", Line2 null,
        /// Town "Leeds" and Postcode "LS1" give "1 High St , Leeds, LS1". It is recomputed on each
        /// read.
        /// </summary>
        public string GetAddress => string.IsNullOrEmpty(Address) ? $"{Line1} {Line2}, {Town}, {Postcode}" : Address;
    }
}
