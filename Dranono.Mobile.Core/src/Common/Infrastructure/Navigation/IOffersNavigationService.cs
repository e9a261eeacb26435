/*
 * Navigation operations for the offer screens: making, managing and negotiating offers. New offers
 * are keyed by property id and the others by offer id, with separate tenant and landlord variants.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public interface IOffersNavigationService
    {
        Task NavigateToMakeOffer(int propertyId);
        Task NavigateToManageOffer(int offerId);
        Task NavigateToOfferNegotiation(int offerId);
        Task NavigateToTenantOfferNegotiation(int offerId);
        Task NavigateToLandlordOfferNegotiation(int offerId);
        Task NavigateToTenantMakeOffer(int propertyId);
    }
}
