/*
 * Request body for sending cancellation comments for a booking. It includes the feedback id when
 * one exists.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Feedback.Models.Request
{
    public class CancellationFeedbackRequestModel
    {
        [JsonProperty("feedbackId")]
        public int? FeedbackId { get; set; }
        [JsonProperty("bookingId")]
        public int BookingId { get; set; }
        [JsonProperty("cancellationComments")]
        public string CancellationComments { get; set; }
    }
}
