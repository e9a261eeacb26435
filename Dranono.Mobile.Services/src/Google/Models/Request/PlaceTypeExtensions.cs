/*
 * Turns a PlaceType value into the text used for it in a query string; the parenthesised forms
 * name groups of types rather than a single type.
 */
namespace Dranono.Mobile.Services.Google.Models.Request
{
    public static class PlaceTypeExtensions
    {
        public static string ToQueryString(this PlaceType placeType)
        {
            switch (placeType)
            {
                // All and any value not listed below both give an empty string.
                case PlaceType.All:
                    return "";
                case PlaceType.Geocode:
                    return "geocode";
                case PlaceType.Address:
                    return "address";
                case PlaceType.Establishment:
                    return "establishment";
                case PlaceType.Regions:
                    return "(regions)";
                case PlaceType.Cities:
                    return "(cities)";
                default:
                    return "";
            }
        }
    }
}
