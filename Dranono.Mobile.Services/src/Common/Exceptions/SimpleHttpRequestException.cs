/*
 * Exception keeping a failed HTTP call's request, response and body text. Its message comes from
 * the response status, or from another exception when there is no response.
 */
using System;
using System.Net.Http;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class SimpleHttpRequestException : Exception
    {
        /// <summary>
        /// With a null response, ex supplies the message and must not be null; ex is only read for
        /// its message and is not stored as InnerException.
        /// </summary>
        public SimpleHttpRequestException(HttpRequestMessage request, HttpResponseMessage response, string responseContent, Exception ex) :
            base(response == null ? ex.Message : $"{(int)response.StatusCode} {response.StatusCode}; {response.ReasonPhrase}: '{responseContent}'")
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
