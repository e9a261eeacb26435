/*
 * Both methods call GET /api/config with the same PbRequestOptionsHeader value and an Accept
 * header set for the whole interface. One deserializes the body into
 * AppConfigurationResponseModel; the other returns the body as a raw string.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    [Headers("Accept : application/json")]
    public interface IAppConfigurationService
    {
        [Get("/api/config")]
        Task<ApiResponse<AppConfigurationResponseModel>> FetchConfiguration([Header("PbRequestOptionsHeader")] string options);

        [Get("/api/config")]
        Task<ApiResponse<string>> GetConfigurationAsJsonAsync([Header("PbRequestOptionsHeader")] string options);
    }
}
