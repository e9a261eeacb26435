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
        private readonly ConsoleShell _shell;

        public PlatformClientHandler(HostSettings settings, ConsoleShell shell)
        {
            _backend = new Uri(settings.BackendUrl);
            _shell = shell;
        }

        public HttpMessageHandler GetPlatformHandler() => new BackendHandler(_backend, _shell);

        private class BackendHandler : DelegatingHandler
        {
            private readonly Uri _backend;
            private readonly ConsoleShell _shell;

            public BackendHandler(Uri backend, ConsoleShell shell)
                : base(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false, AutomaticDecompression = DecompressionMethods.All })
            {
                _backend = backend;
                _shell = shell;
            }

            /// <summary>
            /// A server that can't be reached gives a WebException, as AndroidClientHandler gives it.
            /// </summary>
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = _backend.Scheme, Host = _backend.Host, Port = _backend.Port }.Uri;
                _shell.WorkStarted();
                try
                {
                    return await base.SendAsync(request, cancellationToken);
                }
                catch (HttpRequestException ex) when (ex.InnerException is SocketException)
                {
                    throw new WebException(ex.Message, ex, WebExceptionStatus.ConnectFailure, null);
                }
                finally
                {
                    _shell.WorkEnded();
                }
            }
        }
    }
}
