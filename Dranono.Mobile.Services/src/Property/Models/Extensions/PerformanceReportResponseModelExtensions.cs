/*
 * Flattens a performance report API response into the PerformanceReport domain model, copying
 * viewing, offer, feedback and view counts. Feedback averages become a three-item chart list
 * through GetFeedbackScores, and both the list and the received count fall back to empty or zero
 * when no feedback averages are present. The portal performance sub-object is read without a null
 * check, so it must be present.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Feedback.Models.Domain;

namespace Dranono.Mobile.Services.Property.Models.Extensions
{
    public static class PerformanceReportResponseModelExtensions
    {
        /// <summary>
        /// ViewingsArrangedCount takes the combined upcoming-or-attended count from the response
        /// rather than adding the two separate counts.
        /// </summary>
        public static PerformanceReport MapToPerformanceReport(this PerformanceReportResponseModel data)
        {
            // FeedbackReceivedCount and AverageFeedbackScores both use the same null test on
            // AverageFeedback, so a report without feedback shows zero received and an empty chart
            // together.
            return new PerformanceReport
            {
                NumberOfNotesOfInterest = data.NumberOfNotesOfInterest,
                DaysOnTheMarket = data.DaysOnMarket,
                CustomersTrackingCount = data.NumberTracking,
                ViewingsUpcomingCount = data.UpcomingViewingsCount,
                ViewingsAttendedCount = data.AttendedViewingsCount,
                ViewingsArrangedCount = data.UpcomingOrAttendedViewingsCount,
                ViewingsAwaitingConfirmationCount = data.ViewingsAwaitingConfirmationCount,
                ViewingsCancelledCount = data.ViewingsCancelledCount,
                OffersNewCount = data.NewOffersCount,
                OffersNegotatingCount = data.NegotiatingOffersCount,
                OffersDeclinedCount = data.DeclinedOffersCount,
                OffersReceivedCount = data.OffersReceivedCount,
                FeedbackReceivedCount = data.AverageFeedback?.Count ?? 0,
                FeedbackAwaitingCount = data.AwaitingFeedbackCount,
                AverageFeedbackScores = GetFeedbackScores(data),
                SearchHitsOnRightmoveCount = data.RightmovePerformance.TotalSearchHits,
                SearchHitsOnRightmoveInLastWeekCount = data.RightmovePerformance.SearchHitsInLast7Days,
                ViewedCount = data.TimesViewed,
                ViewedOnRightmoveCount = data.RightmovePerformance.TotalViews,
                ViewedInLastWeekCount = data.TimesViewedLastSeven,
                ViewedOnRightmoveInLastWeekCount = data.RightmovePerformance.ViewsInLast7Days,
                SearchHitsAndViewsLastUpdatedDate = data.RightmovePerformance.SearchHitsAndViewsLastUpdatedDate
            };
        }

        /// <summary>
        /// Builds the chart series in a fixed order: Presentation, Suitability, Price.
        /// </summary>
        private static List<FeedbackChartData> GetFeedbackScores(PerformanceReportResponseModel data)
        {
            if(data.AverageFeedback == null)
            {
                // An empty list rather than null, so callers can bind or enumerate it without a
                // check.
                return new List<FeedbackChartData>();
            }

            return new List<FeedbackChartData>
            {
                new FeedbackChartData { Category = "Presentation", Score = data.AverageFeedback.Presentation },
                new FeedbackChartData { Category = "Suitability", Score = data.AverageFeedback.Suitability},
                new FeedbackChartData { Category = "Price", Score = data.AverageFeedback.Price },
            };
        }
    }
}
