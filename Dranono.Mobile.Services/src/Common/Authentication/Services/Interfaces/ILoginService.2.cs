/*
 * Refit contract for session handling. It covers login, log off, session refresh, reading the
 * logged-in user and checking whether an email is taken. Every call sends the options string in
 * the PbRequestOptionsHeader header.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Authentication.Models.Request;
using Dranono.Mobile.Services.Common.Authentication.Models.Response;
using Dranono.Mobile.Services.Common.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Common.Authentication.Services.Interfaces
{
    /// <summary>
    /// Login sends its request as form URL-encoded fields rather than JSON. LogOff and
    /// RefreshSession send no body and return a string.
    /// </summary>
    public interface ILoginService
    {
        // POST api/login
        [Post("/api/login")]
        Task<ApiResponse<LoginModel>> Login([Header("PbRequestOptionsHeader")] string options, [Body(BodySerializationMethod.UrlEncoded)] LoginRequest request);

        // POST Account/LogOff
        [Post("/Account/LogOff")]
        Task<ApiResponse<string>> LogOff([Header("PbRequestOptionsHeader")] string options);

        // POST api/authsession/refreshsession
        [Post("/api/authsession/refreshsession")]
        Task<ApiResponse<string>> RefreshSession([Header("PbRequestOptionsHeader")] string options);

        // GET /users-api/v1/user/getuserdetails
        [Get("/users-api/v1/user/getuserdetails")]
        Task<ApiResponse<LoggedInUserResponseModel>> GetLoggedInUser([Header("PbRequestOptionsHeader")] string options);

        /// <summary>
        /// The email fills the query placeholder, and Refit URL-escapes it. The reply is read as a
        /// bool.
        /// </summary>
        [Get("/v1/user/isusernametaken?email={email}")]
        Task<ApiResponse<bool>> IsEmailTaken([Header("PbRequestOptionsHeader")] string options, string email);
    }
}
