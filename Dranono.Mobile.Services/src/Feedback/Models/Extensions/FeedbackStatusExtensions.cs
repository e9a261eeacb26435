/*
 * Turns a FeedbackStatus into the heading text shown above the feedback. One variant is for
 * feedback received from another person, the other for feedback the user gave.
 */
using Dranono.Mobile.Services.Feedback.Enums;

namespace Dranono.Mobile.Services.Feedback.Models.Extensions
{
    public static class FeedbackStatusExtensions
    {
        /// <summary>
        /// New and Provided share one heading that depends only on hasComments. Any other status
        /// gives an empty string.
        /// </summary>
        public static string ToFeedbackFromText(this FeedbackStatus status, string fullName, bool hasComments)
        {
            switch (status)
            {
                case FeedbackStatus.Awaiting:
                    return $"Waiting for feedback from {fullName}";
                case FeedbackStatus.NotProvided:
                    return $"Feedback not provided by {fullName}";
                case FeedbackStatus.New:
                case FeedbackStatus.Provided:
                    return $"{(hasComments ? $"Comments from {fullName}:" : $"No comments from {fullName}")}";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// fullName is not used here. Awaiting, like any unlisted status, gives an empty string.
        /// </summary>
        public static string ToGivenFeedbackFromText(this FeedbackStatus status, string fullName, bool hasComments)
        {
            switch (status)
            {
                case FeedbackStatus.NotProvided:
                    return "You didn’t provide feedback for this viewing";
                case FeedbackStatus.New:
                case FeedbackStatus.Provided:
                    return $"{(hasComments ? "Your comments:" : "No comments provided")}";
                default:
                    return string.Empty;
            }
        }
    }
}
