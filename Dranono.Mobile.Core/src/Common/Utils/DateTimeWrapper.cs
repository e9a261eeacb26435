/*
 * Exposes the system's current UTC time through the IDateTimeWrapper interface.
 */
using System;


namespace Dranono.Mobile.Core.Common.Utils
{
    public class DateTimeWrapper : IDateTimeWrapper
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
