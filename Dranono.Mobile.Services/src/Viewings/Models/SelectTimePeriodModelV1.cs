/*
 * Availability grouped as days of slots. Each slot has a UTC start and end, plus flags for
 * availability, instant booking and open home. Days or Slots left unassigned are null.
 */
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Viewings.Models
{
    public class SelectTimePeriodModelV1
    {
        public IEnumerable<DayV1> Days { get; set; }
    }

    public class DayV1
    {
        public DateTime DateUtc { get; set; }
        public IEnumerable<SlotV1> Slots { get; set; }
    }

    public class SlotV1
    {
        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsInstant { get; set; }
        public bool IsOpenHome { get; set; }
    }
}
