/*
 * Turns any exception from the inner handlers into a 400 response, so callers receive a response
 * instead of an exception.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class ErrorDelegatingHandler : BaseDelegatingHandler
    {
        public ErrorDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                return await base.SendAsync(request, cancellationToken);
            }
            catch (Exception e)
            {
                logger.Error(e, string.Format("An error has occurred while trying to invoke [{0}][{1}].", request.Method, request.RequestUri));
                // The original exception is kept on the request so that
                // ApiResponseExtensions.FailedException can return it in place of the generic API
                // error.
                request.Properties.Add("PbRequestFinalExceptionThrown", e);
                // RequestMessage is set so that later code can reach the stored request properties
                // through the response.
                return new HttpResponseMessage(HttpStatusCode.BadRequest)
                {
                    ReasonPhrase = string.Format("An error has occured while trying to invoke : {0}", request.RequestUri),
                    RequestMessage = request
                };
            }
        }       
    }
}
