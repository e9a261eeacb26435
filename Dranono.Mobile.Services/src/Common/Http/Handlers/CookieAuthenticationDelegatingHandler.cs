/*
 * Attaches session cookies to Pb client requests and keeps the user session alive. Before sending,
 * it checks the retry context for an earlier 401 or 403 and asks AuthenticationUtils to renew
 * authentication. It then builds the Cookie header from environment data and the cached auth
 * cookie. After a successful PbClient response, it refreshes the session expiry from the response
 * headers. PbClientWithoutAuth requests get the environment cookies but no auth cookie and no
 * expiry update.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using MvvmCross;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.Common.Http.Options;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class CookieAuthenticationDelegatingHandler : BaseDelegatingHandler
    {
        private readonly IEnvironmentSupportProvider _environmentSupport;
        private readonly ICacheStorageService _cacheStorage;
        private readonly IUserSessionController _userSessionController;
        private readonly IEventTrackerService _eventTrackerService;

        public CookieAuthenticationDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
            _environmentSupport = Mvx.IoCProvider.Resolve<IEnvironmentSupportProvider>();
            _cacheStorage = Mvx.IoCProvider.Resolve<ICacheStorageService>();
            _userSessionController = Mvx.IoCProvider.Resolve<IUserSessionController>();
            _eventTrackerService = Mvx.IoCProvider.Resolve<IEventTrackerService>();
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var options = GetHttpServiceOptions(request);
            if (options.ClientType == HttpClientType.PbClient ||
                options.ClientType == HttpClientType.PbClientWithoutAuth)
            {
                // The retry context is read before renewal so that an earlier attempt rejected
                // with 401 or 403 is passed to the renewal as an authentication issue.
                var authenticationIssueDetected = IsAuthenticationIssueDetected(request);

                await AuthenticationUtils.EnsureRenewAuthentication(request.RequestUri.AbsolutePath,
                    authenticationIssueDetected).ConfigureAwait(false);
                
                // Headers are built only after the renewal call completes, so the cached auth
                // cookie is read afterwards.
                ApplyRequestHeaders(request, options);
            }

            // Non-Pb requests skip renewal and cookies but still pass through to the inner
            // handler.
            var response = await base.SendAsync(request, cancellationToken);
            if (options.ClientType == HttpClientType.PbClient)
            {
                CheckResponseHeaders(response);
            }

            return response;
        }

        private void ApplyRequestHeaders(HttpRequestMessage request, IHttpServiceOptions options)
        {
            // The environment cookie data is always the first entry, even when it is empty. With
            // PbClient and a cached auth cookie "abc", the header reads "<environment data>;
            // .PB=abc".
            var cookieValues = new List<string> { _environmentSupport.AdditionalRequestCookieData };
            if (options.ClientType == HttpClientType.PbClient)
            {
                var authCookie = GetCachedValue("User.AuthCookie");
                if (!string.IsNullOrEmpty(authCookie)) cookieValues.Add(".PB=" + authCookie);
            }

            // Remove before Add so a retried or reused request never ends up with two Cookie
            // headers. Added without validation: with no environment cookie (all but PbUkStaging)
            // the log-in request's value is empty, which the Cookie header parser refuses.
            request.Headers.Remove("Cookie");
            request.Headers.TryAddWithoutValidation("Cookie", string.Join("; ", cookieValues));
        }

        private string GetCachedValue(string key)
        {
            return _cacheStorage.Get<string>(key);
        }

        private void CheckResponseHeaders(HttpResponseMessage response)
        {
            // Only successful responses update the expiry, so a failed call does not move the
            // session timeout.
            if (response.Headers != null && response.IsSuccessStatusCode)
            {
                logger.Debug("Updating Session Expiry from successful response");
                _userSessionController.UpdateSessionExpiryFromHeaders(response.Headers);
            }
        }

        /// <summary>
        /// Reads the Polly context that RetryDelegatingHandler stores on the request. It returns
        /// true only when that context records a last status of 401 or 403, and in that case it
        /// also tracks an AuthenticationIssueDetected event. A missing context, a missing key, a
        /// null value or any other status returns false.
        /// </summary>
        private bool IsAuthenticationIssueDetected(HttpRequestMessage request)
        {
            if (request.Properties.TryGetValue("PbRequestContextProperty", out object properties)
                && properties is Polly.Context context && context.ContainsKey("PbLastStatusCode"))
            {
                var lastStatusCode = (HttpStatusCode?)context["PbLastStatusCode"];
                if (lastStatusCode.HasValue)
                {
                    if (lastStatusCode.Value == HttpStatusCode.Unauthorized ||
                        lastStatusCode.Value == HttpStatusCode.Forbidden)
                    {
                        var eventProperties = new Dictionary<string, string> { { "StatusCode", lastStatusCode.Value.ToString() }, { "Request", request.Method + " " + request.RequestUri?.AbsolutePath } };
                        _eventTrackerService.TrackEvent("AuthenticationIssueDetected", eventProperties);
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }
    }
}
