/*
 * Request body pairing a property id with a non-nullable Legionnaires risk assessment option, sent
 * under its attribute JSON names.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class LegionnairesRiskAssessmentInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("selectedOption")]
        public LegionnairesRiskAssessmentOption SelectedOption { get; set; }
    }
}
