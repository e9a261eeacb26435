/*
 * Request body for a property's deposit option and letting service level, sent by Newtonsoft.Json
 * under its attribute names. Both enums are nullable, so either can be sent as null.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class DpsInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("landlordDPSId")]
        public string LandlordDPSId { get; set; }

        [JsonProperty("tenancyDepositOption")]
        public TenancyDepositOption? TenancyDepositOption { get; set; }

        [JsonProperty("lettingServiceLevel")]
        public LettingServiceLevel? LettingServiceLevel { get; set; }
    }
}
