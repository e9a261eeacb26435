/*
 * Wraps one nullable inventory check-in option for JSON exchange; null means no option was sent.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    public class InventoryModel
    {
        [JsonProperty("selectedOption")]
        public InventoriesCheckInOption? SelectedOption { get; set; }
    }
}
