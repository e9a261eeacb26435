/*
 * Exception type that carries a message and, optionally, the underlying exception that caused it.
 */
using System;

namespace Dranono.Mobile.Core.DeepLinking.Exceptions
{
    public class InvalidDeepLinkUrlException : Exception
    {
        public InvalidDeepLinkUrlException(string message, Exception exception = null) : base(message, exception) { }
    }
}
