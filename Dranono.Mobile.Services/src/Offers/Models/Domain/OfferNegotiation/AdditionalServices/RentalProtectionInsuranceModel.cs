/*
 * Holds whether a rental warranty contact was requested, as "rentalWarrantyContactRequested"; it
 * is null when absent.
 */
namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices
{
    using Newtonsoft.Json;

    public class RentalProtectionInsuranceModel
    {
        [JsonProperty(PropertyName = "rentalWarrantyContactRequested")]
        public bool? RentalWarrantyContactRequested { get; set; }
    }
}
