/*
 * Describes the property behind a lettings offer as read from JSON: address, pricing, letting
 * state, region, service level and time zone. LandlordNegotiationModelV2 reads PropertyRegion from
 * it to tell the status converter whether the property is in Scotland.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;

using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings
{
    public class LettingsPropertyModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("marketingPrice")]
        public decimal MarketingPrice { get; set; }

        /// <summary>
        /// This field is non-nullable, so an omitted deposit reads as 0 rather than null.
        /// </summary>
        [JsonProperty("deposit")]
        public decimal Deposit { get; set; }

        [JsonProperty("consideredLet")]
        public bool ConsideredLet { get; set; }

        [JsonProperty("letCompleted")]
        public bool LetCompleted { get; set; }

        [JsonProperty("rentFrequency")]
        public RentFrequency RentFrequency { get; set; }

        /// <summary>
        /// This field is nullable, so a missing region deserializes to null and the Scotland check
        /// in LandlordNegotiationModelV2 then evaluates to false.
        /// </summary>
        [JsonProperty("propertyRegion")]
        public RegionType? PropertyRegion { get; set; }

        [JsonProperty("locationGroupRegion")]
        public string LocationGroupRegion { get; set; }

        [JsonProperty("lettingServiceLevel")]
        public LettingServiceLevel? LettingServiceLevel { get; set; }

        [JsonProperty("availableFrom")]
        public DateTime? AvailableFrom { get; set; }

        [JsonProperty("timeZone")]
        public IanaTimeZone TimeZone { get; set; }

        [JsonProperty("landlordPbConnected")]
        public bool LandlordPbConnected { get; set; }

        [JsonProperty("bedrooms")]
        public int? Bedrooms { get; set; }
    }
}
