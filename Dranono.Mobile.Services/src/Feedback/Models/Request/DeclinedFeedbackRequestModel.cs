/*
 * Request body marking that feedback was declined for a booking. It has no JsonProperty keys.
 */
namespace Dranono.Mobile.Services.Feedback.Models.Request
{
    public class DeclinedFeedbackRequestModel
    {
        public int? FeedbackId { get; set; }
        public int BookingId { get; set; }
        public bool DeclinedToLeaveFeedback { get; set; }
    }

}
