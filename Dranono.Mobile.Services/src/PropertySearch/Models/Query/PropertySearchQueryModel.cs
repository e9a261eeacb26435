/*
 * Describes one property search request as Refit query parameters, where each AliasAs attribute
 * gives the name sent on the query string. SearchType and SortBy can only be read inside the
 * class, so outside code sees them through the derived ToLet and SortOrder values, GetSortBy and
 * GetSortSettingMessage. Equals and GetHashCode use the same set of fields, so two requests with
 * identical criteria compare equal and hash alike.
 */
using Dranono.Mobile.Services.Common.Models.Query.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Refit;

namespace Dranono.Mobile.Services.PropertySearch.Models.Query
{
    public class PropertySearchQueryModel : IPagedListQueryModel
    {
        [AliasAs("latitude")]
        public string Latitude { get; set; }

        [AliasAs("longitude")]
        public string Longitude { get; set; }

        [AliasAs("location")]
        public string Location { get; set; }

        [AliasAs("type")]
        public int? Type { get; set; }

        [AliasAs("pageSize")]
        public int PageSize { get; set; }

        [AliasAs("pageNumber")]
        public int PageNumber { get; set; }

        [AliasAs("bedroomsFrom")]
        public int? BedroomsFrom { get; set; }

        [AliasAs("bedroomsTo")]
        public int? BedroomsTo { get; set; }

        [AliasAs("priceFrom")]
        public int? PriceFrom { get; set; }

        [AliasAs("priceTo")]
        public int? PriceTo { get; set; }

        [AliasAs("soldOrLet")]
        public bool SoldOrLet { get; set; }

        /// <summary>
        /// Sent as "sortBy" but carries the integer value of the SortBy enum, so changing the
        /// enum's member values changes what the service receives.
        /// </summary>
        [AliasAs("sortBy")]
        public int SortOrder => (int)SortBy;

        [AliasAs("searchRadius")]
        public int? SearchRadius { get; set; }

        /// <summary>
        /// True only when SearchType is ForRent; every other search type sends false.
        /// </summary>
        [AliasAs("toLet")]
        public bool ToLet => SearchType == PropertySearchType.ForRent;
        public PropertySearchType SearchType { private get; set; }
        public PropertySearchSortBy SortBy { private get; set; }
        public PropertySearchSortBy GetSortBy() => SortBy;

        /// <summary>
        /// Maps the three known sort options to display text; any other value yields an empty
        /// string.
        /// </summary>
        public string GetSortSettingMessage()
        {
            switch (SortBy)
            {
                case PropertySearchSortBy.LowestPrice:
                    return "Lowest Price";
                case PropertySearchSortBy.HighestPrice:
                    return "Highest Price";
                case PropertySearchSortBy.MostRecent:
                    return "Most Recent";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// PageNumber is not compared, so two requests that differ only in page count as equal;
        /// strings compare by value, and nullable fields compare equal when both are null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is PropertySearchQueryModel queryModel)
                && queryModel.Location == Location
                && queryModel.Latitude == Latitude
                && queryModel.Longitude == Longitude
                && queryModel.SearchType == SearchType
                && queryModel.SortBy == SortBy
                && queryModel.SoldOrLet == SoldOrLet
                && PageSize == queryModel.PageSize
                && SearchRadius == queryModel.SearchRadius
                && Type == queryModel.Type
                && PriceFrom == queryModel.PriceFrom
                && PriceTo == queryModel.PriceTo
                && BedroomsFrom == queryModel.BedroomsFrom
                && BedroomsTo == queryModel.BedroomsTo)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the hash codes of the fields Equals compares, skipping null ones, and multiplies
        /// the sum by 17; PageNumber is left out to stay consistent with Equals, and additions wrap
        /// on overflow in the default unchecked context. Example: with every string and nullable
        /// field null, both enums at underlying value 0, SoldOrLet false and PageSize 20, the
        /// result is (0 + 0 + 0 + 20) * 17 = 340.
        /// </summary>
        public override int GetHashCode()
        {
            var result = 0;

            if (Location != null)
                result += Location.GetHashCode();
            if (Latitude != null)
                result += Latitude.GetHashCode();
            if (Longitude != null)
                result += Longitude.GetHashCode();


            result += SearchType.GetHashCode();
            result += SortBy.GetHashCode();
            result += SoldOrLet.GetHashCode();
            result += PageSize.GetHashCode();

            if (SearchRadius != null)
                result += SearchRadius.GetHashCode();

            if (Type != null)
                result += Type.GetHashCode();

            if (PriceFrom != null)
                result += PriceFrom.GetHashCode();
            if (PriceTo != null)
                result += PriceTo.GetHashCode();

            if (BedroomsFrom != null)
                result += BedroomsFrom.GetHashCode();
            if (BedroomsTo != null)
                result += BedroomsTo.GetHashCode();

            return result * 17;
        }
    }
}
