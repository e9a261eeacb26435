/*
 * Declares the Refit HTTP interface for the login endpoints. Each method POSTs to its path and
 * sends its options string in the header named by PCLConstants.HttpServiceOptionsHeaderKey, which
 * callers fill with JSON from LoginServiceOptionsHelper.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Options;
using Refit;

namespace Dranono.Mobile.Services.Common.Authentication.Services.Interfaces
{
    public interface ILoginService
    {
        HttpClient Client { get; }

        [Post("/api/user/login")]
        Task<ApiResponse<Models.Response.LoginModel>> Login([Header(PCLConstants.HttpServiceOptionsHeaderKey)] string options, Models.Request.LoginRequest request);
    
        [Post("/api/user/logoff")]
        Task<ApiResponse<string>> LogOff([Header(PCLConstants.HttpServiceOptionsHeaderKey)] string options);
    
        [Post("/api/user/refreshsession")]
        Task<ApiResponse<string>> RefreshSession([Header(PCLConstants.HttpServiceOptionsHeaderKey)] string options);
    
        [Post("/api/domain/getLoggedInUser")]
        Task<ApiResponse<Dranono.Mobile.Services.Common.Models.Response.LoggedInUserResponseModel>> GetLoggedInUser([Header(PCLConstants.HttpServiceOptionsHeaderKey)] string options);
   
        /// <summary>
        /// The email is sent as a URL-encoded form body, and the response is read as a bool.
        /// </summary>
        [Post("/api/domain/isemailtaken")]
        Task<ApiResponse<bool>> IsEmailTaken([Header(PCLConstants.HttpServiceOptionsHeaderKey)] string options, [Body(BodySerializationMethod.UrlEncoded)] string email);
    }
}
