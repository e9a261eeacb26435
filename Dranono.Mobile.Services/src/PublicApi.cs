/*
 * Holds a Google Places component filter that restricts lookups to a single country.
 */
namespace Dranono.Mobile.Services
{
    public class PublicApi
    {
        public class GooglePlaces
        {
            public const string AllCountriesWeSellInFilter = "country:uk";
        }
    }
}
