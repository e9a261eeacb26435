/*
 * Summary counts for feedback awaited and received, with the average presentation, suitability and
 * price ratings. The averages are typed as whole numbers.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Feedback.Models.Response
{
    public class FeedbackSummaryResponseModel
    {
        [JsonProperty("totalFeedbackAwaiting")]
        public int TotalFeedbackAwaiting { get; set; }
        [JsonProperty("totalFeedbackReceived")]
        public int TotalFeedbackReceived { get; set; }
        [JsonProperty("averagePresentationRating")]
        public int AveragePresentationRating { get; set; }
        [JsonProperty("averageSuitabilityRating")]
        public int AverageSuitabilityRating { get; set; }
        [JsonProperty("averagePriceRating")]
        public int AveragePriceRating { get; set; }
    }
}
