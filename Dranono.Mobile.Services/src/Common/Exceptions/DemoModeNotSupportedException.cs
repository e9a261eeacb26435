/*
 * Marker exception with no data or custom message; callers catch it by type.
 */
using System;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class DemoModeNotSupportedException : Exception
    {
        public DemoModeNotSupportedException() { }
    }
}
