/*
 * Error body from the service, with a code and a message.
 */
using Newtonsoft.Json;
using System;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class ValidationErrorResponseModel
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// True only when Code equals ValidationError, ignoring case, and Message is non-blank.
        /// </summary>
        public bool HasValidationError => string.Equals(Code, "ValidationError", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(Message);
    }
}
