namespace Dranono.Mobile.Services.Property.Enums
{
    /// <summary>
    /// Two categories valued 0 and 1; the Properites names are aliases of the same two values.
    /// </summary>
    public enum TrackedPropertyCategory
    {
        Tracked,
        InterestNoted,
        TrackedProperites = Tracked,
        InterestNotedProperites = InterestNoted
    }
}
