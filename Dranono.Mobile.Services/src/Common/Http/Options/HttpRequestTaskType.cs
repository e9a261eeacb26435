namespace Dranono.Mobile.Services.Common.Http.Options
{
    public enum HttpRequestTaskType
    {
        /// <summary>
        /// UserInitialised is 0 and so is the default.
        /// </summary>
        UserInitialised,
        Background,
        Token,
        /// <summary>
        /// A download the user waits for, given a longer timeout.
        /// </summary>
        AwaitableLongTimeOut
    }
}
