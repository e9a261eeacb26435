/*
 * Rewrites the scheme and host of each outgoing request before it is sent, keeping only its path
 * and query. The target comes from the request's options. An explicit BaseUrl wins; otherwise
 * non-external clients use the site's base URL, optionally with a subdomain.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Http.Utils;
using Dranono.Mobile.Services.SiteConfig;
using MvvmCross;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class BaseUrlDelegatingHandler : BaseDelegatingHandler
    {
        private readonly ISiteConfig _siteConfig;

        public BaseUrlDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
            _siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();
        }

        private void ApplyBaseAddress(HttpRequestMessage request)
        {
            var httpServiceOptions = GetHttpServiceOptions(request);
            // External clients never fall back to the site URL, so when they have no BaseUrl their
            // request URI is left as it is.
            if (string.IsNullOrWhiteSpace(httpServiceOptions.BaseUrl) && httpServiceOptions.ClientType != HttpClientType.ExternalClient)
            {
                if (string.IsNullOrEmpty(httpServiceOptions.SubDomain))
                {
                    request.RequestUri = new Uri(Url.Combine(_siteConfig.BaseUrl, request.RequestUri.PathAndQuery));
                    return;
                }

                var fullUrl = _siteConfig.BaseUrl.Replace("://", "://" + httpServiceOptions.SubDomain).Replace("www.", "");
                request.RequestUri = new Uri(Url.Combine(fullUrl, request.RequestUri.PathAndQuery));
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(httpServiceOptions.BaseUrl))
                {
                    request.RequestUri = new Uri(Url.Combine(httpServiceOptions.BaseUrl, request.RequestUri.PathAndQuery));
                }
            }
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            ApplyBaseAddress(request);
            return base.SendAsync(request, cancellationToken);
        }
    }
}
