/*
 * Extends BaseOfferModel with a tenancy status that can be null.
 */
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class TenantOfferModel : BaseOfferModel
    {
        public OfferTenancyStatus? TenancyStatus { get; set; }
    }
}
