namespace Dranono.Mobile.Core
{
    public static class Constants
    {
        /// <summary>
        /// Names of the parameters the home page passes to the web view pages.
        /// </summary>
        public static class HomePage
        {
            public const string PageTitle = nameof(PageTitle);
            public const string Url = nameof(Url);
            public const string EnableNativeLinkRedirection = nameof(EnableNativeLinkRedirection);
        }
    }
}
