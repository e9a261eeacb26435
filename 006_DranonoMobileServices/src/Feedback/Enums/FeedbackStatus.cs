namespace Dranono.Mobile.Services.Feedback.Enums
{
    /// <summary>
    /// Starts at 0 with New, in the order written.
    /// </summary>
    public enum FeedbackStatus
    {
        New, Awaiting, Provided, NotProvided
    }
}
