/*
 * Returns a fixed country filter, always "country:uk", whatever the device locale.
 */
namespace Dranono.Mobile.Core.Helpers
{
    public static class GooglePlacesHelper
    {
        public static string GetCurrentLocaleFilter()
        {
            string currentLocaleCode = "uk";
            return $"country:{currentLocaleCode}";
        }
    }
}
