/*
 * Buyer negotiation client that inherits the generic offer read for its response model and adds
 * withdraw and counter-offer posts.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    public interface IBuyerNegotiationService : IBaseNegotiationService<BuyerNegotiationResponseModel>
    {
        [Post("/api/buyernegotiation/withdraw")]
        Task<ApiResponse<string>> WithdrawOffer([Body] WithdrawOfferRequestModel model);

        /// <summary>
        /// The counter offer model is sent as the body of the UpdateOffer call.
        /// </summary>
        [Post("/api/BuyerNegotiation/UpdateOffer")]
        Task<ApiResponse<string>> DeclineAndNegotiateOffer([Body] CounterOfferRequestModel model);
    }
}
