namespace Dranono.Mobile.Shared
{
    /// <summary>
    /// Keys of the extra data sent with tracked events.
    /// </summary>
    public static class TrackingPropertyNames
    {
        public const string SalesChannel = "SalesChannel";
    }
}
