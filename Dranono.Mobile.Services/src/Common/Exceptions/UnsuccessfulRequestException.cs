/*
 * Exception carrying a message, an inner exception and a public FromCache flag set from the
 * constructor argument.
 */
using System;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class UnsuccessfulRequestException : Exception
    {
        public bool FromCache;

        public UnsuccessfulRequestException(string message, bool fromCache, Exception innerException) : base(message, innerException)
        {
            FromCache = fromCache;
        }
    }
}
