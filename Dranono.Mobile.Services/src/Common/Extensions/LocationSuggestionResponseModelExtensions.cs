/*
 * Turns a location suggestion response into a LocationSuggestionsResult, copying each location's
 * Id and Name but no coordinates.
 */
using System.Linq;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Services.Common.Extensions
{
    public static class LocationSuggestionResponseModelExtensions
    {
        public static LocationSuggestionsResult MapLocationSuggestionsSearchResult(
            this LocationSuggestionResponseModel data)
        {
            // A null data throws NullReferenceException and a null Locations throws
            // ArgumentNullException; the Select result stays lazy.
            return new LocationSuggestionsResult
            {
                LocationSuggestions = data.Locations.Select(ls => new LocationSuggestionsResult.LocationSuggestion
                {
                    Id = ls.Id,
                    Location = ls.Name
                })
            };
        }
    }
}
