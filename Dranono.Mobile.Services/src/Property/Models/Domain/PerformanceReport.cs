/*
 * Plain data holder for a property's performance figures: counts for interest notes, trackers,
 * viewings and offers by state, feedback, search hits and views, plus average feedback scores. It
 * has no logic.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Feedback.Models.Domain;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class PerformanceReport
    {
        public int NumberOfNotesOfInterest { get; set; }
        public int DaysOnTheMarket { get; set; }
        public int CustomersTrackingCount { get; set; }
        public int ViewingsUpcomingCount { get; set; }
        public int ViewingsAttendedCount { get; set; }
        public int ViewingsArrangedCount { get; set; }
        /// <summary>
        /// The only nullable count, so an absent value stays distinct from zero; the other counts
        /// default to 0.
        /// </summary>
        public int? ViewingsAwaitingConfirmationCount { get; set; }
        public int ViewingsCancelledCount { get; set; }
        public int OffersReceivedCount { get; set; }
        public int OffersNewCount { get; set; }
        public int OffersNegotatingCount { get; set; }
        public int OffersDeclinedCount { get; set; }
        public int FeedbackAwaitingCount { get; set; }
        public int FeedbackReceivedCount { get; set; }
        /// <summary>
        /// Not initialised here, so it is null until set.
        /// </summary>
        public List<FeedbackChartData> AverageFeedbackScores { get; set; }
        public int SearchHitsOnAllPortalsCount { get; set; }
        public int SearchHitsOnRightmoveCount { get; set; }
        public int SearchHitsOnAllPortalsInLastWeekCount { get; set; }
        public int SearchHitsOnRightmoveInLastWeekCount { get; set; }
        public int ViewedCount { get; set; }
        public int ViewedInLastWeekCount { get; set; }
        public int ViewedOnRightmoveCount { get; set; }
        public int ViewedOnRightmoveInLastWeekCount { get; set; }
        /// <summary>
        /// Null until set; there is no default date.
        /// </summary>
        public DateTime? SearchHitsAndViewsLastUpdatedDate { get; set; }
    }
}
