/*
 * Higher-level contract that logs in with a LoginRequest, returning a LoginResultModel, and also
 * logs off and invalidates the user.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Authentication.Models.Domain;
using Dranono.Mobile.Services.Common.Authentication.Models.Request;
using Dranono.Mobile.Services.Common.Http.Options;

namespace Dranono.Mobile.Services.Common.Authentication.Services.Interfaces
{
    public interface ILoginServiceController
    {
        /// <summary>
        /// When no task type is given, taskType defaults to UserInitialised.
        /// </summary>
        Task<LoginResultModel> Login(LoginRequest request, HttpRequestTaskType taskType = HttpRequestTaskType.UserInitialised);

        Task LogOff();

        Task InvalidateUser();
    }
}
