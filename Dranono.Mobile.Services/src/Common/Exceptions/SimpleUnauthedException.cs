/*
 * Exception keeping a failed HTTP call's request, response and body text. Its message gives the
 * numeric and named status, the reason phrase and the quoted body, but no URI.
 */
using System;
using System.Net.Http;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class SimpleUnauthedException : Exception
    {
        /// <summary>
        /// response must be non-null, because its status is read while the message is built.
        /// </summary>
        public SimpleUnauthedException(HttpRequestMessage request, HttpResponseMessage response, string responseContent) :
            base($"{(int) response.StatusCode} {response.StatusCode}; {response.ReasonPhrase}: '{responseContent}'")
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
