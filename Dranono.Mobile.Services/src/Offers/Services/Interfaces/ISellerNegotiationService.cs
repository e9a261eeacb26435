using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Models.Response;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    /// <summary>
    /// Declares the seller's negotiation calls on top of IBaseNegotiationService for
    /// SellerNegotiationResponseModel. The seller accepts, declines or counters an offer, withdraws
    /// an acceptance or counter-offer, or picks expert or personal negotiation. Every call posts
    /// one request model as the body and returns the response as a string.
    /// </summary>
    public interface ISellerNegotiationService : IBaseNegotiationService<SellerNegotiationResponseModel>
    {
        [Post("/api/sellernegotiation/expertnegotiate")]
        Task<ApiResponse<string>> ExpertNegotiate([Body] ExpertNegotiateRequestModel model);

        /// <summary>
        /// Posts to the same expertnegotiate route as ExpertNegotiate; only the body model type
        /// differs.
        /// </summary>
        [Post("/api/sellernegotiation/expertnegotiate")]
        Task<ApiResponse<string>> NegotiatePersonally([Body] NegotiatePersonallyRequestModel model);

        [Post("/api/sellernegotiation/accept")]
        Task<ApiResponse<string>> AcceptOffer([Body] AcceptOfferRequestModel model);

        [Post("/api/sellernegotiation/decline")]
        Task<ApiResponse<string>> DeclineOffer([Body] DeclineOfferRequestModel model);

        /// <summary>
        /// Counters through the counteroffer route, taking a CounterOfferRequestModel as the body.
        /// </summary>
        [Post("/api/sellernegotiation/counteroffer")]
        Task<ApiResponse<string>> DeclineAndNegotiateOffer([Body] CounterOfferRequestModel model);

        [Post("/api/sellernegotiation/withdrawacceptance")]
        Task<ApiResponse<string>> WithdrawAcceptance([Body] WithdrawOfferAcceptanceRequestModel model);

        [Post("/api/sellernegotiation/withdrawcounteroffer")]
        Task<ApiResponse<string>> WithdrawCounterOffer([Body] WithdrawCounterOfferRequestModel model);
    }
}
