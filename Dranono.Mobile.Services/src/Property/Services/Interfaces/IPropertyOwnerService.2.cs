/*
 * One POST sends an ownership-status request model to the property-owner endpoint and returns the
 * response text inside a Refit ApiResponse.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Property.Models.Request;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    public interface IPropertyOwnerService
    {
        [Post("/api/propertyowner/setOwnershipStatus")]
        Task<ApiResponse<string>> SetOwnershipStatus(OwnershipInputRequestModel request);
    }
}
