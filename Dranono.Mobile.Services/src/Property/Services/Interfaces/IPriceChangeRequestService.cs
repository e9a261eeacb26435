/*
 * Refit contract for the price-change API: one GET that reads a property's price-change request
 * details, and one POST that submits a request. Both carry the options string in the
 * HttpRequestOptions header.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Property.Models.Request;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.RefitInternalGenerated;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    
        /// <summary>
        /// Applied to both methods; unlike the compliance routes, these paths have no version
        /// segment.
        /// </summary>
        [Headers(
            "X-PB-Idempotent: true",
            "Accept: application/json",
            "content-type: application/json"
        )]
        public interface IPriceChangeRequestService
        {
            #region PriceChange

        /// <summary>
        /// The propertyId argument fills the route; the JSON body is read into
        /// PriceChangeRequestResponseModel.
        /// </summary>
        [Get(
            "/pricechange/{propertyId}")]
            Task<ApiResponse<PriceChangeRequestResponseModel>> GetPropertyPriceChangeRequestDetails(
                [Header(HttpRequestOptionKeys.HttpRequestOptions)] string options,
                int propertyId);
           
           /// <summary>
           /// The request model has no attribute, so Refit sends it as the serialised body; the
           /// reply is read as a string.
           /// </summary>
           [Post("/pricechange")]
            Task<ApiResponse<string>> RequestPropertyPriceChange([Header(HttpRequestOptionKeys.HttpRequestOptions)] string options, PriceChangeRequestModel priceChangeRequest);

            #endregion
        }
    
}
