namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// Values are explicit; AwaitingLogin is 8. Loaded and LoadedOffline both show content;
    /// IsOffline only signals that the device is offline.
    /// </summary>
    public enum PageState
    {
        /// <summary>
        /// Page content is loading and can be changed many times to reflect UI or other states
        /// </summary>
        Loading = 0,
        
        /// <summary>
        /// Page content is loaded and (assuming there has not been an error) content is shown
        /// </summary>
        Loaded = 1,

        /// <summary>
        /// Offline access indicator
        /// </summary>
        IsOffline = 2,

        /// <summary>
        /// Page content could not be loaded due to an error
        /// </summary>
        HasError = 3,

        /// <summary>
        /// Page content was returned but it was empty, there were no results for the request
        /// </summary>
        NoResults = 4,

        /// <summary>
        /// Page content is being displayed from offline cache
        /// </summary>
        LoadedOffline = 5,

        /// <summary>
        /// Page access timeout
        /// </summary>
        Timeout = 6,

        /// <summary>
        /// Something passed by the user is invalid
        /// </summary>
        InvalidQuery = 7,

        /// <summary>
        /// Authorization required
        /// </summary>
        AwaitingLogin = 8,
    }
}
