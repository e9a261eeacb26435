/*
 * Adds the environment's basic authentication header to requests made by the Pb client types and
 * leaves the headers of every other client type untouched. The header is set again on every send,
 * so each retried attempt takes a fresh value from the provider.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Options;
using MvvmCross;
using Dranono.Mobile.Services.Common.Interfaces;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class BasicAuthenticationDelegatingHandler : BaseDelegatingHandler
    {
        private readonly IEnvironmentSupportProvider _environmentSupport;

        public BasicAuthenticationDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
            _environmentSupport = Mvx.IoCProvider.Resolve<IEnvironmentSupportProvider>();
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var httpServiceOptions = GetHttpServiceOptions(request);
            
            // All three Pb client types get the header, including the unauthenticated one. It
            // replaces any Authorization value already on the request.
            if (httpServiceOptions.ClientType == HttpClientType.PbClient ||
                httpServiceOptions.ClientType == HttpClientType.PbClientWithoutAuth ||
                httpServiceOptions.ClientType == HttpClientType.PbUnAuthenticated)
            {
                request.Headers.Authorization = _environmentSupport.GetBasicAuthHeader();
            }
            return base.SendAsync(request, cancellationToken);
        }
    }
}
