/*
 * Exception with a message, an optional inner exception and a status code that stays null when
 * none is given.
 */
using System;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class SuggestionsNotFoundException : Exception
    {
        public int? StatusCode { get; set; }

        public SuggestionsNotFoundException(string message, int? statusCode = null, Exception innerException = null) : base(message, innerException)
        {
            StatusCode = statusCode;
        }
    }
}
