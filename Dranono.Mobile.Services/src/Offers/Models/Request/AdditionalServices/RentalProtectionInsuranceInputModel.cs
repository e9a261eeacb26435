/*
 * Request body carrying a property id and whether a rental warranty contact was requested, under
 * its attribute JSON names.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class RentalProtectionInsuranceInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("rentalWarrantyContactRequested")]
        public bool RentalWarrantyContactRequested { get; set; }
    }
}
