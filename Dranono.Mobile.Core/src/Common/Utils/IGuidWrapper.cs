/*
 * Declares a single method that returns a new Guid, behind an interface.
 */
using System;

namespace Dranono.Mobile.Core.Common.Utils
{
    public interface IGuidWrapper
    {
        Guid NewGuid();
    }
}
