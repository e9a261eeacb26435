/*
 * Exception holding the request, response and body of a failed HTTP call. Its message joins the
 * request URI, the numeric and named status, the reason phrase and the quoted body.
 */
using System;
using System.Net.Http;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class NotFoundException : Exception
    {
        /// <summary>
        /// A null request only leaves the URI blank, but response must not be null because its
        /// status is read here.
        /// </summary>
        public NotFoundException(HttpRequestMessage request, HttpResponseMessage response, string responseContent) :
            base($"{request?.RequestUri}; {(int)response.StatusCode} {response.StatusCode}; {response.ReasonPhrase}: '{responseContent}'")
        {
            Request = request;
            Response = response;
            ResponseContent = responseContent;
        }

        public HttpRequestMessage Request { get; private set; }
        public HttpResponseMessage Response { get; private set; }
        public string ResponseContent { get; private set; }
    }
}
