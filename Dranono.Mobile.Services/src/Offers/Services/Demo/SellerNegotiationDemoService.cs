/*
 * Answers seller negotiation calls in demo mode without any network request, returning Refit
 * ApiResponse objects built in memory. GetOffer and the two negotiation-choice methods rebuild
 * SellerNegotiationDemoData for the given offer. The other actions return an empty 200 response,
 * except withdrawing a counter offer, which returns a 400 carrying an ApiException.
 */
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Demo.DemoData;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Refit;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Demo
{
    public class SellerNegotiationDemoService : ISellerNegotiationService
    {
        /// <summary>
        /// negotiationType is not used. The data is rebuilt with status OfferMade for offerId on
        /// every call, and its SellerNegotiationModel is then wrapped in a 200 response.
        /// </summary>
        public async Task<ApiResponse<SellerNegotiationResponseModel>> GetOffer(string negotiationType, int offerId)
        {
            SellerNegotiationDemoData.Init(Enums.OfferStatus.OfferMade, offerId);
            return await Task.FromResult(new ApiResponse<SellerNegotiationResponseModel>(new HttpResponseMessage { RequestMessage = new HttpRequestMessage(), StatusCode = HttpStatusCode.OK }, SellerNegotiationDemoData.SellerNegotiationModel, default));
        }

        public async Task<ApiResponse<string>> AcceptOffer(Models.Request.AcceptOfferRequestModel model) => await OkApiResponse;

        public async Task<ApiResponse<string>> DeclineAndNegotiateOffer(Models.Request.CounterOfferRequestModel model) => await OkApiResponse;

        public async Task<ApiResponse<string>> DeclineOffer(Models.Request.DeclineOfferRequestModel model) => await OkApiResponse;

        public async Task<ApiResponse<string>> ExpertNegotiate(Models.Request.ExpertNegotiateRequestModel model)
        {
            // Stores the negotiate-for-me choice as true for this offer, then rebuilds that
            // offer's data with the flag in place.
            SellerNegotiationDemoData.SetNegotiateForMe(model.OfferId, true);
            SellerNegotiationDemoData.Init(Enums.OfferStatus.OfferMade, model.OfferId);
            return await OkApiResponse;
        }

        public async Task<ApiResponse<string>> NegotiatePersonally(Models.Request.NegotiatePersonallyRequestModel model)
        {
            // Same sequence as ExpertNegotiate, but it stores the flag as false.
            SellerNegotiationDemoData.SetNegotiateForMe(model.OfferId, false);
            SellerNegotiationDemoData.Init(Enums.OfferStatus.OfferMade, model.OfferId);
            return await OkApiResponse;
        }

        public async Task<ApiResponse<string>> WithdrawAcceptance(Models.Request.WithdrawOfferAcceptanceRequestModel model) => await OkApiResponse;

        public async Task<ApiResponse<string>> WithdrawCounterOffer(Models.Request.WithdrawCounterOfferRequestModel model) => await GetDemoModeNotSupportedApiResponse();

        /// <summary>
        /// Builds the failure for unsupported features: a Refit ApiException created from a 400
        /// response whose reason phrase holds the message. The exception is attached to an
        /// ApiResponse with status 400 and empty content.
        /// </summary>
        private async Task<ApiResponse<string>> GetDemoModeNotSupportedApiResponse()
        {
            ApiException exception = await ApiException.Create(new HttpRequestMessage(), HttpMethod.Post, new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest, ReasonPhrase = "This feature is not supported in demo mode." }, new RefitSettings());
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage { RequestMessage = new HttpRequestMessage(), StatusCode = HttpStatusCode.BadRequest }, string.Empty, null, exception));
        }

        /// <summary>
        /// A property rather than a stored task, so each access creates a new 200 response with
        /// empty content and no error.
        /// </summary>
        private Task<ApiResponse<string>> OkApiResponse => Task.FromResult(new ApiResponse<string>(new HttpResponseMessage { RequestMessage = new HttpRequestMessage(), StatusCode = HttpStatusCode.OK }, string.Empty, null));
    }
}
