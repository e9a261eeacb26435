using Dranono.Mobile.Services.Property.Models.Request;
using Dranono.Mobile.Services.Property.Models.Response;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    /// <summary>
    /// Declares the Refit client for a property's price change: read the current request details by
    /// propertyId, or post a new request model. Both calls send the options header.
    /// </summary>
    public interface IPriceChangeRequestService
    {
        [Get("/api/v1/PriceChangeRequest/{propertyId}")]
        Task<ApiResponse<PriceChangeRequestResponseModel>> GetPropertyPriceChangeRequestDetails([Header("PbRequestOptionsHeader")] string options, int propertyId);

        /// <summary>
        /// The property is identified inside the posted model, since the route has no placeholder.
        /// </summary>
        [Post("/api/v1/PriceChangeRequest")]
        Task<ApiResponse<string>> RequestPropertyPriceChange([Header("PbRequestOptionsHeader")] string options, [Body] PriceChangeRequestModel priceChangeRequest);
    }
}
