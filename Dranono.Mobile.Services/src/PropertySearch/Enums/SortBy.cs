/*
 * Sort field for search results; Recent is 0 and so is the default value.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public enum SortBy
    {
        Recent = 0,
        Price = 1,
        LivingArea = 2,
        Bedrooms = 3,
        Bathrooms = 4
        
    }
}
