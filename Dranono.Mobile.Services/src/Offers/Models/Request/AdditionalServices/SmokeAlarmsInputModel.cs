/*
 * Request body for smoke alarm and carbon monoxide detector work on a property: the chosen option,
 * how many of each device are needed and free-text details.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class SmokeAlarmsInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("smokeAlarmAndCarbonMonoxideDetectorOption")]
        public SmokeAlarmAndCarbonMonoxideDetectorOption SmokeAlarmAndCarbonMonoxideDetectorOption { get; set; }

        /// <summary>
        /// Both counts are plain ints, so a count left unset is sent as 0 rather than omitted or
        /// null.
        /// </summary>
        [JsonProperty("numberOfSmokeAlarmsRequired")]
        public int NumberOfSmokeAlarmsRequired { get; set; }

        [JsonProperty("numberOfCarbonMonoxideDetectorsRequired")]
        public int NumberOfCarbonMonoxideDetectorsRequired { get; set; }

        [JsonProperty("smokeAlarmAndCarbonMonoxideDetectorDetails")]
        public string SmokeAlarmAndCarbonMonoxideDetectorDetails { get; set; }
    }
}
