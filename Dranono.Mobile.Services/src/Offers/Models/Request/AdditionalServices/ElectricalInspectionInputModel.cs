/*
 * Request body for a property's electrical inspection choice, sent under its attribute JSON names.
 * The option and both counts, circuits and appliances to test, are nullable and may stay unset.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices
{
    public class ElectricalInspectionInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("selectedOption")]
        public ElectricalInspectionOption? SelectedOption { get; set; }

        [JsonProperty("numberOfElectricalCircuits")]
        public int? NumberOfElectricalCircuits { get; set; }

        [JsonProperty("numberOfAppliancesToBeTested")]
        public int? NumberOfAppliancesToBeTested { get; set; }
    }
}
