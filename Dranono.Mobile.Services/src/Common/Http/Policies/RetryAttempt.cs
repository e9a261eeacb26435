namespace Dranono.Mobile.Services.Common.Http.Policies
{
    /// <summary>
    /// Which retry of a request this is, e.g. 2 of 3.
    /// </summary>
    public class RetryAttempt
    {
        public RetryAttempt(int currentRetryCount, int retryLimit)
        {
            CurrentRetryCount = currentRetryCount;
            RetryLimit = retryLimit;
        }

        public int CurrentRetryCount { get; }
        public int RetryLimit { get; }
    }
}
