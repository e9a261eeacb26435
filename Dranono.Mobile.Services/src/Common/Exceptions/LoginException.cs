/*
 * Exception type that carries a message and, optionally, the exception that caused it.
 */
using System;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class LoginException : Exception
    {
        /// <summary>
        /// Passing only a message leaves the inner exception null.
        /// </summary>
        public LoginException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
