/*
 * Describes one slot with UTC bounds and three flags. IsAvailable defaults to true, and the other
 * two flags default to false.
 */
using System;

namespace ELDALIA.Availability.Contract
{
    public class SlotV1
    {
        public DateTime StartUtc { get; set; }

        public DateTime EndUtc { get; set; }

        public bool IsAvailable { get; set; } = true;

        public bool IsInstant { get; set; }

        public bool IsOpenHome { get; set; }
    }
}
