/*
 * Holds one referencing price item from JSON: an id, type, description, charge, zone and a flag
 * marking an updated price.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants
{
    public class TenantRefPriceModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// The two image fields are typed as object, so whatever token the JSON holds is kept as a
        /// loosely typed value without conversion to string.
        /// </summary>
        [JsonProperty("imageUrl")]
        public object ImageUrl { get; set; }

        [JsonProperty("imageSmallUrl")]
        public object ImageSmallUrl { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("charge")]
        public double Charge { get; set; }

        [JsonProperty("zone")]
        public string Zone { get; set; }

        [JsonProperty("isPriceUpdated")]
        public bool IsPriceUpdated { get; set; }
    }
}
