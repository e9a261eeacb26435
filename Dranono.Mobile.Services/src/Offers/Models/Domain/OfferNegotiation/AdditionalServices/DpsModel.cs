/*
 * Holds a landlord's DPS choice for JSON exchange: the LandlordDPSId string plus a nullable
 * tenancy deposit option that stays null when the JSON omits it.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    public class DpsModel
    {
        [JsonProperty("landlordDPSId")]
        public string LandlordDPSId { get; set; }

        [JsonProperty("tenancyDepositOption")]
        public TenancyDepositOption? TenancyDepositOption { get; set; }
    }
}
