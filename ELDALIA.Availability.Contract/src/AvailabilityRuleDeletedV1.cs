/*
 * Data contract holding a single Guid, AvailabilityRef, and no behaviour.
 */
using System;

namespace ELDALIA.Availability.Contract
{
    public class AvailabilityRuleDeletedV1
    {
        public Guid AvailabilityRef { get; set; }
    }
}
