/*
 * Wraps one nullable Legionnaires risk assessment option for JSON; null means no option was sent.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    public class LegionnairesRiskAssessmentModel
    {
        [JsonProperty("selectedOption")]
        public LegionnairesRiskAssessmentOption? SelectedOption { get; set; }
    }
}
