/*
 * Opens the app's Play Store listing, preferring the market scheme handled by the store app and
 * falling back to the web address when no activity can handle it.
 */
using Android.Content;
using Android.Net;
using Plugin.CurrentActivity;
using Dranono.Mobile.Shared.Common.Infrastructure;

namespace Dranono.Mobile.Droid.Utils
{
    public class StoreActivityLauncher : IStoreActivityLauncher
    {
        private const string HttpsPbStoreUrl = "https://play.google.com/store/apps/details?id=com.dranono.app";
        private const string MarketPbStoreUrl = "market://details?id=com.dranono.app";

        public void RedirectToPbAppStorePage()
        {
            try
            {
                CrossCurrentActivity.Current.Activity.StartActivity(new Intent(Intent.ActionView, 
                    Uri.Parse(GetAppStoreUrl(useHttpsUrl: false))));
            }
            catch (ActivityNotFoundException)
            {
                CrossCurrentActivity.Current.Activity.StartActivity(new Intent(Intent.ActionView, 
                    Uri.Parse(GetAppStoreUrl(useHttpsUrl: true))));
            }
        }

        private static string GetAppStoreUrl(bool useHttpsUrl)
        {
            var baseUrl = useHttpsUrl
                ? HttpsPbStoreUrl : MarketPbStoreUrl;
            // Both base URLs already carry a query string, so the language parameter is appended
            // with an ampersand, requesting the en_GB listing.
            return $"{baseUrl}&hl=en_GB";
        }
    }
}
