/*
 * Exception type that carries a message and an optional inner exception, which is null when
 * omitted.
 */
using System;

namespace Dranono.Mobile.Core.DeepLinking.Exceptions
{
    public class UrlParseException : Exception
    {
        public UrlParseException(string message, Exception exception = null) : base(message, exception) { }
    }
}
