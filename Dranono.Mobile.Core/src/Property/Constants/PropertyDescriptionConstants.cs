namespace Dranono.Mobile.Core.Property.Constants
{
    public static class PropertyDescriptionConstants
    {
        /// <summary>
        /// Titles of the description attributes.
        /// </summary>
        public static class Keys
        {
            public const string Highlights = "Highlights";
        }
    }
}
