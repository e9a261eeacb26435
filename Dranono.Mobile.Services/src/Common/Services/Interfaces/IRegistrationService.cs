/*
 * Refit client that posts a registration model as the body and returns the response as a string.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Request;
using Refit;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IRegistrationService
    {
        [Post("/PublicApi/Registration/CreateUser")]
        Task<ApiResponse<string>> Register([Body] RegistrationRequestModel request);
    }
}
