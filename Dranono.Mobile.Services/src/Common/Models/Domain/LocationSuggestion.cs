/*
 * Wraps a sequence of location suggestions, each a display name with optional coordinates, a
 * postcode and a custom-search flag.
 */
using System.Collections.Generic;
using MvvmCross;

namespace Dranono.Mobile.Services.Common.Models.Domain
{
    public class LocationSuggestionsResult
    {
        public IEnumerable<LocationSuggestion> LocationSuggestions { get; set; }

        public class LocationSuggestion
        {
            public string Id { get; set; }
            public double? Latitude { get; set; }
            public string Location { get; set; }
            public double? Longitude { get; set; }
            public bool IsCustomSearch { get; set; }
            public string PostalCode { get; set; }

            /// <summary>
            /// Preserve keeps this override from being stripped by the linker, and returning
            /// Location makes a suggestion show its name wherever it is turned into text.
            /// </summary>
            [Preserve]
            public override string ToString()
            {
                return Location;
            }

            /// <summary>
            /// Needs both values; a suggestion with only a latitude reports false.
            /// </summary>
            public bool HasLatLon => Latitude.HasValue && Longitude.HasValue;
        }
    }
}
