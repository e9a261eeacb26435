/*
 * Maps a property performance report from JSON. It holds counts for days on market, tracking,
 * notes of interest, viewings by state, offers by state, page views, contract downloads and
 * pending feedback. Two nested objects carry average feedback scores and Rightmove statistics.
 * Every count is a non-nullable int, so a key missing from the JSON leaves 0, and the nested
 * objects stay null when absent. Nothing in these classes computes or cross-checks the values.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class PerformanceReportResponseModel
    {
        [JsonProperty("daysOnMarket")]
        public int DaysOnMarket { get; set; }

        [JsonProperty("numberTracking")]
        public int NumberTracking { get; set; }

        [JsonProperty("numberOfNotesOfInterest")]
        public int NumberOfNotesOfInterest { get; set; }

        [JsonProperty("upcomingViewingsCount")]
        public int UpcomingViewingsCount { get; set; }

        [JsonProperty("attendedViewingsCount")]
        public int AttendedViewingsCount { get; set; }

        /// <summary>
        /// This is its own JSON value, not the sum of the upcoming and attended counts, and nothing
        /// here keeps them consistent.
        /// </summary>
        [JsonProperty("upcomingOrAttendedViewingsCount")]
        public int UpcomingOrAttendedViewingsCount { get; set; }

        [JsonProperty("viewingsAwaitingConfirmationCount")]
        public int ViewingsAwaitingConfirmationCount { get; set; }

        [JsonProperty("viewingsCancelledCount")]
        public int ViewingsCancelledCount { get; set; }

        [JsonProperty("unattendedViewingsCount")]
        public int UnattendedViewingsCount { get; set; }

        [JsonProperty("unconfirmedViewingsCancelledCount")]
        public int UnconfirmedViewingsCancelledCount { get; set; }

        [JsonProperty("offersReceivedCount")]
        public int OffersReceivedCount { get; set; }

        [JsonProperty("newOffersCount")]
        public int NewOffersCount { get; set; }

        [JsonProperty("negotiatingOffersCount")]
        public int NegotiatingOffersCount { get; set; }
        
        [JsonProperty("declinedOffersCount")]
        public int DeclinedOffersCount { get; set; }

        [JsonProperty("timesViewed")]
        public int TimesViewed { get; set; }

        [JsonProperty("timesViewedLastSeven")]
        public int TimesViewedLastSeven { get; set; }

        [JsonProperty("contractDownloadsCount")]
        public int ContractDownloadsCount { get; set; }

        [JsonProperty("awaitingFeedbackCount")]
        public int AwaitingFeedbackCount { get; set; }

        /// <summary>
        /// This stays null when the JSON omits it, so callers must check before reading the scores.
        /// </summary>
        [JsonProperty("averageFeedback")]
        public AverageFeedbackScores AverageFeedback { get; set; }

        [JsonProperty("rightmovePerformance")]
        public RightmovePerformanceStats RightmovePerformance { get; set; }
    }


    
    /// <summary>
    /// Holds Rightmove view, search hit and enquiry counts, each as a total plus a seven-day figure
    /// where one is given. Each group has its own nullable last-updated timestamp.
    /// </summary>
    public class RightmovePerformanceStats
    {
        [JsonProperty("totalViews")]
        public int TotalViews { get; set; }

        [JsonProperty("viewsInLast7Days")]
        public int ViewsInLast7Days { get; set; }

        [JsonProperty("totalSearchHits")]
        public int TotalSearchHits { get; set; }

        [JsonProperty("searchHitsInLast7Days")]
        public int SearchHitsInLast7Days { get; set; }

        [JsonProperty("totalEnquiries")]
        public int TotalEnquiries { get; set; }

        [JsonProperty("rightmoveEnquiries")]
        public int RightmoveEnquiries { get; set; }

        /// <summary>
        /// This is null when the JSON omits it or sends null, which lets the views and search hits
        /// be shown without a known update time.
        /// </summary>
        [JsonProperty("searchHitsAndViewsLastUpdatedDate")]
        public System.DateTime? SearchHitsAndViewsLastUpdatedDate { get; set; }

        [JsonProperty("enquiriesLastUpdatedDate")]
        public System.DateTime? EnquiriesLastUpdatedDate { get; set; }
    }

    /// <summary>
    /// Holds averaged feedback as whole-number scores, one per aspect, alongside a count.
    /// </summary>
    public class AverageFeedbackScores
    {
        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("presentation")]
        public int Presentation { get; set; }

        [JsonProperty("suitability")]
        public int Suitability { get; set; }

        [JsonProperty("price")]
        public int Price { get; set; }
    }
}
