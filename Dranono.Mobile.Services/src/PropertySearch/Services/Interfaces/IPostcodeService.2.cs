/*
 * Looks up a postcode by placing it in the URL path and returns the postcode search response
 * model.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.PropertySearch.Services.Interfaces
{
    public interface IPostcodeService
    {
        [Get("/api/postcode/{postcode}")]
        Task<ApiResponse<PostcodeSearchResponseModel>> Search(string postcode);
    }
}
