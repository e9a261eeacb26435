/*
 * Exception type with no extra state; it only forwards a message and an optional inner exception,
 * null by default, to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Dranono.Mobile.Services.Common.Services.Exceptions
{
    [Serializable]
    public class PermissionsException : Exception
    {
        public PermissionsException(string message, Exception exception = null)
            : base(message, exception)
        {

        }
        /// <summary>
        /// Restores an instance from serialized data.
        /// </summary>
        protected PermissionsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
