/*
 * Holds the selected overseas landlord option, read and written by Json.NET as "selectedOption";
 * it is null when the value is absent.
 */
namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    using Newtonsoft.Json;
    using Dranono.Mobile.Services.Offers.Enums;

    public class NonResidentialLandlordModel
    {
        [JsonProperty(PropertyName = "selectedOption")]
        public OverseasLandlordOption? SelectedOption { get; set; }
    }
}
