namespace Dranono.Mobile.Core.Property.Constants
{
    public static class PropertyConstants
    {
        /// <summary>
        /// Xamarin.Forms MessagingCenter message names.
        /// </summary>
        public static class MessageCenterEvents
        {
            public const string PropertyUpdated = "PropertyUpdated";
        }
    }
}
