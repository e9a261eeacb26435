/*
 * Request body pairing a property id with a non-nullable OverseasLandlordOption, sent under the
 * JSON names in its attributes.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class NonResidentialLandlordInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("selectedOption")]
        public OverseasLandlordOption SelectedOption { get; set; }
    }
}
