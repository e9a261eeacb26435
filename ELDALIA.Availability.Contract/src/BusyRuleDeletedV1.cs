/*
 * Same single-Guid shape as AvailabilityRuleDeletedV1, but under a separate type name.
 */
using System;

namespace ELDALIA.Availability.Contract
{
    public class BusyRuleDeletedV1
    {
        public Guid AvailabilityRef { get; set; }
    }
}
