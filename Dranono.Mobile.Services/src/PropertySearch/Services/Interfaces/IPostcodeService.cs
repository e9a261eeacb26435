/*
 * Refit interface for a GET to the postcode search endpoint; the postcode is sent as a query
 * parameter, and ApiResponse exposes the status code instead of throwing on failure.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Pipeline;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Dranono.Mobile.Services.SiteConfig;
using Dranono.Mobile.Services.API;
using Refit;

namespace Dranono.Mobile.Services.PropertySearch.Services.Interfaces
{
    public interface IPostcodeService
    {
        [Get("/api/search/postcode")]
        Task<ApiResponse<PostcodeSearchResponseModel>> Search(string postcode);
    }
}
