/*
 * Declares a read-only UtcNow DateTime property behind an interface.
 */
using System;

namespace Dranono.Mobile.Core.Common.Utils
{
    public interface IDateTimeWrapper
    {
        DateTime UtcNow { get; }
    }
}
