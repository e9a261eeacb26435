/*
 * Groups a sequence of SlotV1 entries under one DateTime value.
 */
using System;
using System.Collections.Generic;

namespace ELDALIA.Availability.Contract
{
    public class DayV1
    {
        public DateTime DateUtc { get; set; }

        public IEnumerable<SlotV1> Slots { get; set; }
    }
}
