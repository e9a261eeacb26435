namespace Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel
{
    /// <summary>
    /// All is 0 and is the default value.
    /// </summary>
    public enum PropertyTrackType
    {
        All,
        Tracked,
        NoteOfInterest
    }
}
