/*
 * Builds a static map image URL as a string; colour, marker icon and format are optional.
 */
namespace Dranono.Mobile.Services.Google.Services.Interfaces
{
    public interface IGoogleMapsStaticService
    {
        string GetStaticImageUrl(string marker, string center, int zoom, string size, string key, string markerHexColour = null, string markerUrl = null, string format = null);
    }
}
