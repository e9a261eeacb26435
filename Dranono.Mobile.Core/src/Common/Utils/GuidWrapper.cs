/*
 * Produces new GUIDs through IGuidWrapper by forwarding to Guid.NewGuid.
 */
using System;

namespace Dranono.Mobile.Core.Common.Utils
{
    public class GuidWrapper : IGuidWrapper
    {
        public Guid NewGuid()
        {
            return Guid.NewGuid();
        }
    }
}
