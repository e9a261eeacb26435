/*
 * Wrapper whose only content is the tenant's additional details.
 */
using Dranono.Mobile.Services.Offers.Models.Response;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class LettingOfferSummaryResponseModel
    {
        public TenantAdditionalDetailsResponseModel TenantAdditionalDetails { get; set; }
    }
}
