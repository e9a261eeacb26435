/*
 * Declares six offer navigations, each taking a single int id and returning a Task: two take a
 * propertyId and four take an offerId.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public interface IOffersNavigationService
    {
        Task NavigateToMakeOffer(int propertyId);

        Task NavigateToManageOffer(int offerId);

        Task NavigateToOfferNegotiation(int offerId);

        Task NavigateToTenantMakeOffer(int propertyId);

        Task NavigateToTenantOfferNegotiation(int offerId);

        Task NavigateToLandlordOfferNegotiation(int offerId);
    }
}
