/*
 * Request bodies for changing a property's marketing price, rental price or ownership details,
 * each naming the property by an integer id. The first three classes set explicit JSON key names,
 * while PriceChangeRequestModel has none, so its keys follow the serializer's own naming.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Request
{
    public class ChangeMarketingPriceRequestModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        /// <summary>
        /// Nullable here, unlike Rent in the rental request, so a marketing price change can be
        /// sent without an amount; with default Newtonsoft settings a null is written as a JSON
        /// null.
        /// </summary>
        [JsonProperty("price")]
        public decimal? Price { get; set; }

        [JsonProperty("priceQualifier")]
        public string PriceQualifier { get; set; }
    }

    public class ChangeRentalPriceRequestModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("rent")]
        public decimal Rent { get; set; }

        [JsonProperty("priceQualifier")]
        public string PriceQualifier { get; set; }

        [JsonProperty("rentFrequency")]
        public string RentFrequency { get; set; }
    }
    
    public class OwnershipInputRequestModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("isOwnerOccupier")]
        public bool IsOwnerOccupier { get; set; }

        [JsonProperty("ownershipStatus")]
        public SellerOwnership? OwnershipStatus { get; set; }
    }
    
    public class PriceChangeRequestModel
    {
        public int PropertyId { get; set; }
        public decimal CurrentPrice { get; set; }
        public PriceQualifier CurrentPriceQualifier { get; set; }
        /// <summary>
        /// The current qualifier is the PriceQualifier enum but the requested one is a plain
        /// string, so callers convert between the two forms.
        /// </summary>
        public decimal? RequestedPrice { get; set; }
        public string RequestedPriceQualifier { get; set; }
    }
}
