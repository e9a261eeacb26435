/*
 * Has an Init, plus two methods that read the session expiry and an auth cookie from HTTP response
 * headers.
 */
using System.Net.Http.Headers;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IUserSessionController
    {
        void Init();
        void UpdateSessionExpiryFromHeaders(HttpResponseHeaders headers);
        void ExtractAuthCookie(HttpResponseHeaders headers);
    }
}
