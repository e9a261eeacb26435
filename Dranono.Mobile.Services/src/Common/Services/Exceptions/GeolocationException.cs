/*
 * Exception type that adds no members; callers pass a message and, if they have one, the
 * underlying cause, which defaults to null.
 */
using System;
using System.Runtime.Serialization;

namespace Dranono.Mobile.Services.Common.Services.Exceptions
{
    [Serializable]
    public class GeolocationException : Exception
    {
        public GeolocationException(string message, Exception exception = null)
            : base(message, exception)
        {

        } 
        /// <summary>
        /// Lets a serializer rebuild an instance from stored data.
        /// </summary>
        protected GeolocationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
