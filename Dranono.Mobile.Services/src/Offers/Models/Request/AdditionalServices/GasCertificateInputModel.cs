/*
 * Request body pairing a property id with a nullable gas certificate option, named for JSON by its
 * attributes.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class GasCertificateInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("selectedOption")]
        public GasCertificateOption? SelectedOption { get; set; }
    }
}
