/*
 * Declares edits to a search whose state is exposed through the read-only QueryModel: location,
 * radius, search type with a price range, bedroom range, property type, and whether sold or let
 * listings are included.
 */
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Query;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels.Interfaces
{
    public interface ISearchCoordinator
    {
        PropertySearchQueryModel QueryModel { get; }

        /// <summary>
        /// Longitude comes before latitude in this signature, and locationName defaults to null
        /// when it is omitted.
        /// </summary>
        void UpdateLocation(double Longitude, double latitude, string locationName = null);

        void UpdateRadius(IntegerValuePair SearchRadius);

        void UpdateSearchTypeAndPriceRange(PropertySearchType searchType, IntegerValuePair minPrice, IntegerValuePair maxPrice);

        void UpdateBedroomRange(IntegerValuePair minBedrooms, IntegerValuePair maxBedrooms);

        void UpdatePropertyType(IntegerValuePair type);

        void IncludeSoldOrLet(bool shouldInclude);
    }
}
