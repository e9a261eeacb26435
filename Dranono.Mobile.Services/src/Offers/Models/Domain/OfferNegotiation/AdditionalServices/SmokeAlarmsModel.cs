/*
 * Holds smoke alarm and carbon monoxide detector choices and counts as Json.NET-mapped properties
 * with camel-case names.
 */
namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    using Newtonsoft.Json;
    using Dranono.Mobile.Services.Offers.Enums;

    public class SmokeAlarmsModel
    {
        [JsonProperty(PropertyName = "smokeAlarmAndCarbonMonoxideDetectorOption")]
        public SmokeAlarmAndCarbonMonoxideDetectorOption? SmokeAlarmAndCarbonMonoxideDetectorOption { get; set; }

        [JsonProperty(PropertyName = "numberOfSmokeAlarmsRequired")]
        public int? NumberOfSmokeAlarmsRequired { get; set; }

        /// <summary>
        /// Unlike the other members, this count is a non-nullable long, so a missing JSON value
        /// leaves it at 0 rather than null.
        /// </summary>
        [JsonProperty(PropertyName = "numberOfCarbonMonoxideDetectorsRequired")]
        public long NumberOfCarbonMonoxideDetectorsRequired { get; set; }

        [JsonProperty(PropertyName = "smokeAlarmAndCarbonMonoxideDetectorDetails")]
        public string SmokeAlarmAndCarbonMonoxideDetectorDetails { get; set; }
    }
}
