using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using Dranono.Mobile.Services.Common.Http.Handlers;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Http.Policies;

namespace Dranono.Mobile.Services.Common.Http
{
    /// <summary>
    /// One HttpClient per client type, each over the app's handler chain on the platform's
    /// handler. It also hands out the request tokens, so cancelling all requests reaches every
    /// client it made.
    /// </summary>
    public class HttpClientFactory : IHttpClientFactory, IHttpRequestCancellationTokenManager
    {
        /// <summary>
        /// A placeholder: BaseUrlDelegatingHandler puts each request on its real address.
        /// </summary>
        private static readonly Uri PlaceholderBaseAddress = new Uri("https://localhost/");

        private readonly IPlatformClientHandler _platformClientHandler;
        private readonly ConcurrentDictionary<HttpClientType, HttpClient> _clients = new ConcurrentDictionary<HttpClientType, HttpClient>();
        private readonly ConcurrentDictionary<CancellationToken, CancellationTokenSource> _linkedTokens = new ConcurrentDictionary<CancellationToken, CancellationTokenSource>();
        private CancellationTokenSource _cancelAll = new CancellationTokenSource();

        public HttpClientFactory(IPlatformClientHandler platformClientHandler)
        {
            _platformClientHandler = platformClientHandler;
        }

        public HttpClient GetHttpClient(HttpClientType clientType)
        {
            return _clients.GetOrAdd(clientType, _ => new HttpClient(CreateHandlerChain(), true)
            {
                BaseAddress = PlaceholderBaseAddress,
                // Each attempt has its own timeout in RetryDelegatingHandler.
                Timeout = Timeout.InfiniteTimeSpan
            });
        }

        /// <summary>
        /// Outermost first: the options are read before anything else uses them, a final failure
        /// becomes a response, the address is set before it is timed, retried or logged, and every
        /// attempt gets fresh credentials; redirects and logging sit next to the network.
        /// </summary>
        private HttpMessageHandler CreateHandlerChain()
        {
            HttpMessageHandler handler = _platformClientHandler.GetPlatformHandler();
            handler = new LoggingDelegatingHandler(handler);
            handler = new RedirectDelegatingHandler(handler);
            handler = new CookieAuthenticationDelegatingHandler(handler);
            handler = new BasicAuthenticationDelegatingHandler(handler);
            handler = new RetryDelegatingHandler(this, RetryPolicies.Select, handler);
            handler = new LongRequestDelegatingHandler(handler);
            handler = new BaseUrlDelegatingHandler(handler);
            handler = new ErrorDelegatingHandler(handler);
            return new ParseOptionsDelegatingHandler(handler);
        }

        /// <summary>
        /// Drops the clients, so the next ones are built afresh; services made on the old ones keep
        /// them working.
        /// </summary>
        public void Reset() => _clients.Clear();

        public CancellationToken GetLinkedCancellationToken(CancellationToken token)
        {
            var linked = CancellationTokenSource.CreateLinkedTokenSource(token, _cancelAll.Token);
            _linkedTokens[token] = linked;
            return linked.Token;
        }

        /// <summary>
        /// Requests that share a token share its entry, so the linked source is not disposed here:
        /// another request may still be using it.
        /// </summary>
        public void RemoveToken(CancellationToken token)
        {
            _linkedTokens.TryRemove(token, out _);
        }

        public void CancellAllRequests()
        {
            var cancelAll = Interlocked.Exchange(ref _cancelAll, new CancellationTokenSource());
            cancelAll.Cancel();
            cancelAll.Dispose();
        }
    }
}
