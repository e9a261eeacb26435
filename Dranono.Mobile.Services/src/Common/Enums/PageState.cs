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

        /// <summary>
        /// State of a tab that is not known; it is not the loading state
        /// </summary>
        Initial = 9,

        /// <summary>
        /// A paged list that timed out or failed, online or offline, is retried once connectivity
        /// matches again
        /// </summary>
        TimeoutOnline = 10,
        TimeoutOffline = 11,
        ErrorOnline = 12,
        ErrorOffline = 13,

        /// <summary>
        /// Names the list pages and view models use for the states above
        /// </summary>
        Result = Loaded,
        Results = Loaded,
        Online = Loaded,
        OnlineEmpty = NoResults,
        Offline = IsOffline,
        OfflinePopulated = LoadedOffline,
        WorkingOffline = LoadedOffline,
        Error = HasError,
    }
}
