namespace Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel
{
    /// <summary>
    /// All is 0 and is the default value.
    /// </summary>
    public enum PropertyTrackType
    {
        All,
        Tracked,
        NoteOfInterest,

        /// <summary>
        /// Other names for the same values, used by the saved-properties view models.
        /// </summary>
        PropertyTracked = Tracked,
        Watching = Tracked,
        NOINotified = NoteOfInterest
    }
}
