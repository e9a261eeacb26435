/*
 * Follows one HTTP redirect for requests sent through this handler. When the inner handler answers
 * with 301, 302, 307 or 308, SendAsync turns the Location header into an absolute URI with
 * GetRedirectUri, copies the request with CloneRequest and CloneContent, and sends the copy down
 * the same inner pipeline. The second response replaces the first. If no usable Location value is
 * found, the redirect response itself is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal class RedirectDelegatingHandler : BaseDelegatingHandler
    {
        public RedirectDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken);
            // Only one redirect hop is followed; a second redirect response is returned as is.
            if (response.StatusCode == HttpStatusCode.Moved ||
                response.StatusCode == HttpStatusCode.Found ||
                response.StatusCode == HttpStatusCode.PermanentRedirect ||
                response.StatusCode == HttpStatusCode.RedirectKeepVerb)
            {
                var redirectUri = GetRedirectUri(response.Headers, request.RequestUri);
                // An empty string here means the Location header was missing or blank, so the
                // redirect response goes back to the caller unchanged.
                if (!string.IsNullOrWhiteSpace(redirectUri))
                {
                    // A 302 is re-sent as GET; 301, 307 and 308 keep the original method.
                    var method = response.StatusCode == HttpStatusCode.Found ? HttpMethod.Get : request.Method;
                    // A body is carried over only when the method is kept. For example, a POST
                    // answered by a 302 becomes a GET with no content.
                    var newRequest = await CloneRequest(redirectUri, request, method);
                    response = await base.SendAsync(newRequest, cancellationToken);
                }
            }

            return response;
        }

        private string GetRedirectUri(System.Net.Http.Headers.HttpResponseHeaders headers, Uri requestUri)
        {
            const string locationHeaderName = "location";
            var locationHeader = string.Empty;
            if (headers != null
                && headers.TryGetValues(locationHeaderName, out IEnumerable<string> headerValues))
            {
                // Takes the first non-blank value. If every value is blank, FirstOrDefault gives
                // null, which the check below treats like an absent header.
                locationHeader = headerValues.FirstOrDefault(v => !string.IsNullOrWhiteSpace(v));
            }

            if (!string.IsNullOrEmpty(locationHeader))
            {
                locationHeader = locationHeader.Trim();
                // A path starting with "/" is resolved against the request's scheme and host,
                // dropping its query.
                if (locationHeader[0] == '/')
                {
                    var methodUri = new Uri(requestUri.GetLeftPart(UriPartial.Path));
                    var redirectUri = new Uri(methodUri, locationHeader);
                    return redirectUri.AbsoluteUri;
                }
                else
                {
                    // RelativeOrAbsolute lets a bare relative value such as "c" parse instead of
                    // throwing.
                    var redirectUri = new Uri(locationHeader, UriKind.RelativeOrAbsolute);
                    if (!redirectUri.IsAbsoluteUri)
                    {
                        var methodUri = new Uri(requestUri.GetLeftPart(UriPartial.Path));
                        redirectUri = new Uri(methodUri, locationHeader);
                    }
                    return redirectUri.AbsoluteUri;
                }
            }

            return string.Empty;
        }

        private async Task<HttpRequestMessage> CloneRequest(string newUri, HttpRequestMessage originalRequest, HttpMethod httpMethod)
        {
            var newRequest = new HttpRequestMessage(httpMethod, newUri)
            {
                Content = httpMethod != originalRequest.Method ? null : await CloneContent(originalRequest.Content).ConfigureAwait(false),
                Version = originalRequest.Version
            };

            // Properties are copied so that options and context stored on the original request are
            // still there for the redirected send.
            foreach (var property in originalRequest.Properties)
            {
                newRequest.Properties.Add(property);
            }

            // Credentials are copied only when scheme, host and port match, so they never go to
            // another origin.
            var sameOrigin = Uri.Compare(newRequest.RequestUri, originalRequest.RequestUri, UriComponents.SchemeAndServer,
                UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) == 0;

            foreach (var header in originalRequest.Headers)
            {
                if (!sameOrigin &&
                    (string.Equals(header.Key, "Authorization", StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(header.Key, "Cookie", StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                // Values are copied without validation, so they are added exactly as they were and
                // are not parsed again.
                newRequest.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return newRequest;
        }

        private async Task<HttpContent> CloneContent(HttpContent content)
        {
            if (content == null)
            {
                return null;
            }

            // The body is buffered in memory so it can be sent again; the original content may
            // already be consumed.
            var ms = new System.IO.MemoryStream();
            await content.CopyToAsync(ms).ConfigureAwait(false);
            // The stream is rewound so the new StreamContent sends the body from its start.
            ms.Position = 0;

            var clone = new StreamContent(ms);
            foreach (var header in content.Headers)
            {
                // Content headers such as Content-Type go onto the clone, because a new
                // StreamContent starts without them.
                clone.Headers.Add(header.Key, header.Value);
            }

            return clone;
        }
    }
}
