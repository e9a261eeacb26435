/*
 * Two filter groups: AdditionalFilters at 0 and PropertyStatus at 1.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum SearchFilterType
    {
        AdditionalFilters = 0,
        PropertyStatus = 1
    }
}
