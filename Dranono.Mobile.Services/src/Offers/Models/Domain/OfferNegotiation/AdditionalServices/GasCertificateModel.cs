/*
 * Wraps one nullable gas certificate option for JSON exchange; null means no option was sent.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    public class GasCertificateModel
    {
        [JsonProperty("selectedOption")]
        public GasCertificateOption? SelectedOption { get; set; }
    }
}
