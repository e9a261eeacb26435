/*
 * Carries the electrical inspection choice for an offer as JSON: the selected option plus circuit
 * and appliance counts. Each is nullable, so an omitted value deserializes to null rather than
 * zero.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    public class ElectricalInspectionModel
    {
        [JsonProperty("selectedOption")]
        public ElectricalInspectionOption? SelectedOption { get; set; }

        [JsonProperty("numberOfElectricalCircuits")]
        public int? NumberOfElectricalCircuits { get; set; }

        [JsonProperty("numberOfAppliancesToBeTested")]
        public int? NumberOfAppliancesToBeTested { get; set; }
    }
}
