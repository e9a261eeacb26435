/*
 * Abstract base for the three concrete rule contracts, which share these fields. Because it cannot
 * be instantiated directly, a payload is always one of the subclasses.
 */
using System;
using System.Collections.Generic;

namespace ELDALIA.Availability.Contract
{
    public abstract class RuleUpsertedV1
    {
        public Guid AvailabilityRef { get; set; }
        public int UserId { get; set; }
        public Guid PublicUserId { get; set; }
        public IEnumerable<DateTime> OneOffDatesUtc { get; set; }
        public DateTime StartUtc { get; set; }
        /// <summary>
        /// Nullable, unlike StartUtc, so a rule can carry no end value.
        /// </summary>
        public DateTime? EndUtc { get; set; }
        public string SlotTimesOfDay { get; set; }
        public IEnumerable<DayOfWeek> Days { get; set; }
        /// <summary>
        /// Unsigned 64-bit, so the version can never be negative.
        /// </summary>
        public ulong Version { get; set; }
    }
}
