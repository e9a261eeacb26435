/*
 * Exception that carries only the message given to its constructor and no other data.
 */
using System;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class OfflineException : Exception
    {
        public OfflineException(string message) : base(message) { }
    }
}
