/*
 * Moves the per-request options from a request header into the request's properties, where the
 * other handlers read them.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Options;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class ParseOptionsDelegatingHandler : BaseDelegatingHandler
    {
        public ParseOptionsDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }
        
        private void ParseOptionsFromHeader(HttpRequestMessage request)
        {
            // A missing or blank header falls back to HttpServiceOptions.Default, so every request
            // leaves this handler with options set.
            if(request.Headers.Contains("PbRequestOptionsHeader"))
            {
                // If the header was added more than once, only its first value is used.
                var optionsHeader = request.Headers.GetValues("PbRequestOptionsHeader").FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(optionsHeader))
                {
                    request.Properties["PbRequestOptionsProperty"] = HttpServiceOptions.FromJson(optionsHeader);
                }
                else
                {
                    request.Properties["PbRequestOptionsProperty"] = HttpServiceOptions.Default;
                }
            }
            else
            {
                request.Properties["PbRequestOptionsProperty"] = HttpServiceOptions.Default;
            }
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            ParseOptionsFromHeader(request);
            // The header is removed after parsing so it is never sent to the server.
            request.Headers.Remove("PbRequestOptionsHeader");
            return base.SendAsync(request, cancellationToken);
        }
    }
}
