namespace Dranono.Mobile.Core.Offers.Constants
{
    public static class OfferConstants
    {
        /// <summary>
        /// Xamarin.Forms MessagingCenter message names.
        /// </summary>
        public static class MessageCenterEvents
        {
            public const string OfferUpdated = "OfferUpdated";
        }
    }
}
