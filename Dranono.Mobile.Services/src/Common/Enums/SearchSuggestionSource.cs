/*
 * Whether a suggestion came from typed text, at 0, or from geolocation, at 1.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum SearchSuggestionSource
    {
        TypedText,
        GeoLocation
    }
}
