/*
 * Search sort keys numbered 1 to 4 plus alias names; 0 has no member.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public enum PropertySearchSortBy
    {
        Distance = 1,
        HighestPrice = 2,
        LowestPrice = 3,
        MostRecent = 4,
        /// <summary>
        /// Aliases share values, so ToString on RecentlyAdded may print MostRecent, DateAdded or
        /// DateUpdated; .NET does not promise which name.
        /// </summary>
        Proximity = Distance,
        PriceDescending = HighestPrice,
        PriceAscending = LowestPrice,
        DateAdded = MostRecent,
        RecentlyAdded = MostRecent,
        DateUpdated = MostRecent
    }
}
