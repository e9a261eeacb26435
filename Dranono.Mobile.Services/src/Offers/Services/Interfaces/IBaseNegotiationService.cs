/*
 * Generic Refit read of one offer, with the negotiation type and offer id placed in the path.
 */
using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    public interface IBaseNegotiationService<T>
    {
        [Get("/api/{negotiationType}/{offerId}")]
        Task<ApiResponse<T>> GetOffer(string negotiationType, int offerId);
    }
}
