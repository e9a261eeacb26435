/*
 * Request body pairing a property id with an inventory check-in option; the option is
 * non-nullable, so a value is always sent.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class InventoryInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("selectedOption")]
        public InventoriesCheckInOption SelectedOption { get; set; }
    }
}
