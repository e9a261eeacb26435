/*
 * Wraps a sequence of DayV1 values, each holding its own slots.
 */
using System.Collections.Generic;

namespace ELDALIA.Availability.Contract
{
    public class SelectTimePeriodViewModelV1
    {
        public IEnumerable<DayV1> Days { get; set; }
    }
}
