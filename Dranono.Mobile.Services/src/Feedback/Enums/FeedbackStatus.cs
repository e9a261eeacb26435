namespace Dranono.Mobile.Services.Feedback.Enums
{
    /// <summary>
    /// Starts at 0 with New, in the order written.
    /// </summary>
    public enum FeedbackStatus
    {
        New, Awaiting, Provided, NotProvided,

        /// <summary>
        /// Names the feedback view models give the statuses FeedbackResponseModel works out.
        /// </summary>
        Unread = New,
        RequestNotStarted = New,
        AwaitingResponse = New,
        RequestEnded = Awaiting,
        PendingUserFeedback = Awaiting,
        FeedbackRecieved = Provided,
        UserFeedbackSent = Provided,
        Accepted = Provided,
        Rejected = NotProvided,
        Expired = NotProvided
    }
}
