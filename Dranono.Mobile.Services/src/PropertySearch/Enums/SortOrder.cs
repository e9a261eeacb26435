/*
 * Sort direction; Ascending is 0, so it is what an unset field holds.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
