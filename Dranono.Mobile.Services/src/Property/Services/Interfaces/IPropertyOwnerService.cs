/*
 * Declares a Refit client with a single call. It posts an ownership-status request body to the
 * property API and returns the response body as a string inside an ApiResponse.
 */
namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    using System.Threading.Tasks;
    using Refit;
    using Dranono.Mobile.Services.RefitInternalGenerated;
    using Dranono.Mobile.Services.Property.Models.Request;
    public interface IPropertyOwnerService
    {
        /// <summary>
        /// To set ownership status.
        /// </summary>
        /// <returns>The ownership status.</returns>
        /// <param name="request">Request.</param>
        [Post("/property/api/OwnershipStatus/Set")]
        Task<ApiResponse<string>> SetOwnershipStatus(OwnershipInputRequestModel request);
    }
}
