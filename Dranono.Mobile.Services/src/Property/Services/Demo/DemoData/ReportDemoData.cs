/*
 * Builds one demo performance report, stored in a static property that the demo report service
 * returns for every request. The static constructor calls Init, and Init can be called again to
 * rebuild the report with fresh timestamps.
 */
using System;
using Dranono.Mobile.Services.Property.Models.Response;

namespace Dranono.Mobile.Services.Property.Services.Demo.DemoData
{
    public static class ReportDemoData
    {
        static ReportDemoData()
        {
            Init();
        }

        public static void Init()
        {
            SetPerformanceReport();
        }

        /// <summary>
        /// Shared instance: every caller gets this same object, so a change made to it is seen by
        /// later callers until Init runs again.
        /// </summary>
        public static PerformanceReportResponseModel PerformanceReport { get; set; }
        
        private static void SetPerformanceReport()
        {
            // The averages are built first so they can be attached to the report below.
            var average = new AverageFeedbackScores()
                              {
                                  Count = 4,
                                  Presentation = 4,
                                  Suitability = 4,
                                  Price = 5
                              };

            // Captured once so both Rightmove last-updated times are the same moment, four hours
            // before Init ran.
            var dateNow = DateTime.Now;
            // The seven-day figures equal the totals, and both enquiry counts are zero.
            var rightmove = new RightmovePerformanceStats()
                                           {
                                               TotalViews = 863,
                                               ViewsInLast7Days = 863,
                                               TotalSearchHits = 8930,
                                               SearchHitsInLast7Days = 8930,
                                               TotalEnquiries = 0,
                                               RightmoveEnquiries = 0,
                                               SearchHitsAndViewsLastUpdatedDate = dateNow.AddHours(-4),
                                               EnquiriesLastUpdatedDate = dateNow.AddHours(-4)
                                            };
                              
            // TimesViewed equals TimesViewedLastSeven, and DaysOnMarket is 7, the same span as the
            // publish date of dashboard entry 8.
            PerformanceReport = new PerformanceReportResponseModel()
                                    {
                                        DaysOnMarket = 7,
                                        NumberTracking = 2,
                                        NumberOfNotesOfInterest = 0,
                                        UpcomingViewingsCount = 2,
                                        AttendedViewingsCount = 4,
                                        UpcomingOrAttendedViewingsCount = 7,
                                        ViewingsAwaitingConfirmationCount = 1,
                                        ViewingsCancelledCount = 1,
                                        UnattendedViewingsCount = 0,
                                        UnconfirmedViewingsCancelledCount = 0,
                                        OffersReceivedCount = 3,
                                        NewOffersCount = 1,
                                        NegotiatingOffersCount = 1,
                                        DeclinedOffersCount = 1,
                                        TimesViewed = 88,
                                        TimesViewedLastSeven = 88,
                                        ContractDownloadsCount = 0,
                                        AwaitingFeedbackCount = 0,
                                        AverageFeedback = average,
                                        RightmovePerformance = rightmove
                                    };
                              
        }
    }
}
