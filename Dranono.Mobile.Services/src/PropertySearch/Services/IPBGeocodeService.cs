using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Pipeline;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Dranono.Mobile.Services.SiteConfig;
using Dranono.Mobile.Services.API;
using Refit;

namespace Dranono.Mobile.Services.PropertySearch.Services
{
    public interface IPBGeocodeService
    {
        /// <summary>
        /// The options string carries the serialised HttpServiceOptions JSON from
        /// PBGeocodeServiceOptionsHelper.UserTaskJson, as the request-options header.
        /// </summary>
        [Get("/api/Search/geocode")]
        Task<ApiResponse<PBGeocodeServiceResponseModel>> Geocode([Header("PbRequestOptionsHeader")] string options, string address);
    }
}
