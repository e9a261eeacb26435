// Stand-in for the Android PlatformClientHandler (AndroidClientHandler): every request the app
// makes goes to the back-end stand-in named by the host's BackendUrl setting, keeping its path and
// query, so no real server's address is ever called.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Services.Common.Http;

namespace Dranono.Mobile.Droid.Services.Http
{
    public class PlatformClientHandler : IPlatformClientHandler
    {
        private readonly Uri _backend;

        public PlatformClientHandler(HostSettings settings)
        {
            _backend = new Uri(settings.BackendUrl);
        }

        public HttpMessageHandler GetPlatformHandler() => new BackendHandler(_backend);

        private class BackendHandler : DelegatingHandler
        {
            private readonly Uri _backend;

            public BackendHandler(Uri backend)
                : base(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false, AutomaticDecompression = DecompressionMethods.All })
            {
                _backend = backend;
            }

            /// <summary>
            /// A server that can't be reached gives a WebException, as AndroidClientHandler gives it.
            /// </summary>
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = _backend.Scheme, Host = _backend.Host, Port = _backend.Port }.Uri;
                try
                {
                    return await base.SendAsync(request, cancellationToken);
                }
                catch (HttpRequestException ex) when (ex.InnerException is SocketException)
                {
                    throw new WebException(ex.Message, ex, WebExceptionStatus.ConnectFailure, null);
                }
            }
        }
    }
}
