/*
 * Holds per-property activity counts; the viewing and valuation counts each have an exception
 * property beside them, so callers can tell a failed count from a real zero.
 */
using System;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class ActivityModel
    {
        public int PropertyId { get; set; }

        public int DiaryCount { get; set; }

        public int FeedbackCount { get; set; }

        public int MessageCount { get; set; }
        
        public int OfferCount { get; set; }

        public int ViewingCount { get; set; }

        public Exception ViewingFailedException { get; set; }

        public int ValuationCount { get; set; }

        public Exception ValuationFailedException { get; set; }
    }
}
