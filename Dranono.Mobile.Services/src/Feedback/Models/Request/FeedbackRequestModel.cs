/*
 * Request body for sending feedback for a booking, with three ratings and comments.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Feedback.Models.Request
{
    public class FeedbackRequestModel
    {
        [JsonProperty("feedbackId")]
        public int? FeedbackId { get; set; }
        [JsonProperty("bookingId")]
        public int BookingId { get; set; }
        [JsonProperty("userId")]
        public int UserId { get; set; }
        /// <summary>
        /// The ratings are non-nullable, so each one is always sent, as 0 if it was never set.
        /// </summary>
        [JsonProperty("presentation")]
        public int Presentation { get; set; }
        [JsonProperty("suitability")]
        public int Suitability { get; set; }
        [JsonProperty("price")]
        public int Price { get; set; }
        [JsonProperty("comments")]
        public string Comments { get; set; }
        [JsonProperty("cancellationComments")]
        public string CancellationComments { get; set; }
    }
}
