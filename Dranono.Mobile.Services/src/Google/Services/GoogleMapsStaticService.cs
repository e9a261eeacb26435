/*
 * Builds, without requesting it, a Static Maps image URL with one marker and points of interest
 * hidden.
 */
using System.Net;
using Dranono.Mobile.Services.Google.Services.Interfaces;

namespace Dranono.Mobile.Services.Google.Services
{
    public class GoogleMapsStaticService : IGoogleMapsStaticService
    {
        public string GetStaticImageUrl(string marker, string center, int zoom, string size, string key, string markerHexColour = null, string markerUrl = null, string format = null)
        {
            var markerIcon = string.Empty;
            
            // A marker URL wins over a colour; with neither, the marker style is empty and the
            // query reads markers=|marker.
            if (!string.IsNullOrEmpty(markerUrl))
            {
                var encodedUrl = WebUtility.UrlEncode(markerUrl);
                markerIcon = "icon:" + encodedUrl;
            }
            else
            {
                if (!string.IsNullOrEmpty(markerHexColour))
                {
                    // The colour is passed without prefix, so "FF0000" becomes color:0xFF0000.
                    markerIcon = "color:0x" + markerHexColour;
                }
            }
            
            // Only markerUrl is URL-encoded; a null format still appears as an empty format=
            // parameter.
            return $"https://{GoogleServiceOptionsHelper.Domain}/maps/api/staticmap?markers={markerIcon}|{marker}&center={center}&zoom={zoom}&size={size}&key={key}&format={format}&style=feature:poi|visibility:off";
        }
    }
}
