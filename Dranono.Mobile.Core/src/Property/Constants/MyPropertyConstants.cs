namespace Dranono.Mobile.Core.Property.Constants
{
    public static class MyPropertyConstants
    {
        /// <summary>
        /// The same event names MyPropertyViewModel sends.
        /// </summary>
        public static class TrackingEvents
        {
            public const string ViewAdvert = "MyProperty_ViewAdvert";
            public const string ChangePriceStarted = "MyProperty_ChangePriceStarted";
        }
    }
}
