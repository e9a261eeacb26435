/*
 * Projects locality suggestion response items into a LocationSuggestionsResult, copying the
 * location text and coordinates but leaving each suggestion's Id unset.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Services.Common.Extensions
{
    public static class LocalitySuggestionResponseModelExtensions
    {
        public static LocationSuggestionsResult MapLocationSuggestionsSearchResult(
            this IEnumerable<LocalitySuggestionResponseModel> data)
        {
            // Select is deferred, so the projection reruns on each enumeration and sees later
            // changes to data; a null data throws ArgumentNullException here.
            return new LocationSuggestionsResult
            {
                LocationSuggestions = data.Select(ls => new LocationSuggestionsResult.LocationSuggestion
                {
                    Latitude = ls.Latitude,
                    Location = ls.Location,
                    Longitude = ls.Longitude
                })
            };
        }
    }
}
