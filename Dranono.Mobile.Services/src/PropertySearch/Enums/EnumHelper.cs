/*
 * Turns a sort choice into its display label.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// Null, or any sort value not matched below, falls to the default and gives an empty
        /// string, so callers need no null check.
        /// </summary>
        public static string ToFriendly(this PropertySearchSortBy? value)
        {
            switch (value)
            {
                case PropertySearchSortBy.HighestPrice:
                    return "Highest Price";
                case PropertySearchSortBy.LowestPrice:
                    return "Lowest Price";
                case PropertySearchSortBy.MostRecent:
                    return "Most Recent";
                default:
                    return "";
            }
        }
    }
}
