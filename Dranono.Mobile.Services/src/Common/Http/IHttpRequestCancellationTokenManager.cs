/*
 * Links a given token to a managed one, removes a token from management, and cancels all
 * outstanding requests in one call.
 */
using System.Threading;

namespace Dranono.Mobile.Services.Common.Http
{
    public interface IHttpRequestCancellationTokenManager
    {
        CancellationToken GetLinkedCancellationToken(CancellationToken token);
        void RemoveToken(CancellationToken token);
        void CancellAllRequests();
    }
}
