/*
 * Extends BaseOfferModel with a nullable tenancy status, which From leaves null.
 */
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class LandlordOfferModel : BaseOfferModel
    {
        public OfferTenancyStatus? TenancyStatus { get; set; }
    }
}
