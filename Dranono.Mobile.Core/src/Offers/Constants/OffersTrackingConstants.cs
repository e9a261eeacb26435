namespace Dranono.Mobile.Core.Offers.Constants
{
    public static class OffersTrackingConstants
    {
        /// <summary>
        /// Named as the other offer web view events are: action, then screen, then "WebView".
        /// </summary>
        public static class Events
        {
            public const string PropertyDashboardWebView = "OfferNegotiation_PropertyDashboard_WebView";
        }
    }
}
