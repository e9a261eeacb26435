/*
 * Holds one PropertySearchQueryModel and updates its filters one group at a time as the user
 * changes search settings. The model starts with SortBy set to DateUpdated. Each numeric filter
 * arrives as an IntegerValuePair: a null pair, or one whose Value is int.MinValue, clears that
 * filter to null instead of setting it. Coordinates are written as invariant-culture strings.
 * Callers read the accumulated QueryModel, which is replaced only in the constructor.
 */
using System.Globalization;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels.Interfaces;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Query;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public class SearchCoordinator : ISearchCoordinator
    {
        public PropertySearchQueryModel QueryModel { get; private set; }

        public SearchCoordinator()
        {
            this.QueryModel = new PropertySearchQueryModel {SortBy = PropertySearchSortBy.DateUpdated};
        }

        public void IncludeSoldOrLet(bool shouldInclude)
        {
            this.QueryModel.SoldOrLet = shouldInclude;
        }

        /// <summary>
        /// Each bound is set or cleared independently and never compared with the other: a min of 2
        /// with a null max gives BedroomsFrom 2 and BedroomsTo null.
        /// </summary>
        public void UpdateBedroomRange(IntegerValuePair minBedrooms, IntegerValuePair maxBedrooms)
        {
            // Any value above int.MinValue is kept, including zero and negatives, so only null or
            // int.MinValue itself clears the bound.
            if (minBedrooms != null && minBedrooms.Value > int.MinValue)
            {
                this.QueryModel.BedroomsFrom = minBedrooms.Value;
            }
            else
            {
                this.QueryModel.BedroomsFrom = null;
            }

            if (maxBedrooms != null && maxBedrooms.Value > int.MinValue)
            {
                this.QueryModel.BedroomsTo = maxBedrooms.Value;
            }
            else
            {
                this.QueryModel.BedroomsTo = null;
            }
        }

        /// <summary>
        /// Coordinates are stored as strings with a decimal point, whatever the device's culture.
        /// </summary>
        public void UpdateLocation(double longitude, double latitude, string locationName = null)
        {
            this.QueryModel.Longitude = longitude.ToString(CultureInfo.InvariantCulture);
            this.QueryModel.Latitude = latitude.ToString(CultureInfo.InvariantCulture);
            // locationName defaults to null, so a call with coordinates only clears any earlier
            // Location.
            this.QueryModel.Location = locationName;
        }

        /// <summary>
        /// Follows the same rule as the bedroom bounds: a null pair or int.MinValue sets Type to
        /// null.
        /// </summary>
        public void UpdatePropertyType(IntegerValuePair type)
        {
            if (type != null && type.Value > int.MinValue)
            {
                this.QueryModel.Type = type.Value;
            }
            else
            {
                this.QueryModel.Type = null;
            }
        }

        /// <summary>
        /// The same clearing rule applies: a null pair or int.MinValue sets SearchRadius to null.
        /// </summary>
        public void UpdateRadius(IntegerValuePair searchRadius)
        {
            if (searchRadius != null && searchRadius.Value > int.MinValue)
            {
                this.QueryModel.SearchRadius = searchRadius.Value;
            }
            else
            {
                this.QueryModel.SearchRadius = null;
            }
        }

        /// <summary>
        /// The search type is always overwritten, and each price bound follows the
        /// null-or-int.MinValue rule on its own. For example, a null minPrice with a maxPrice of
        /// 300000 gives PriceFrom null and PriceTo 300000.
        /// </summary>
        public void UpdateSearchTypeAndPriceRange(PropertySearchType searchType, IntegerValuePair minPrice, IntegerValuePair maxPrice)
        {
            this.QueryModel.SearchType = searchType;

            if (minPrice != null && minPrice.Value > int.MinValue)
            {
                this.QueryModel.PriceFrom = minPrice.Value;
            }
            else
            {
                this.QueryModel.PriceFrom = null;
            }

            if (maxPrice != null && maxPrice.Value > int.MinValue)
            {
                this.QueryModel.PriceTo = maxPrice.Value;
            }
            else
            {
                this.QueryModel.PriceTo = null;
            }
        }
    }
}
