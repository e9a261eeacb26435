/*
 * Two search values, ForSale 0 and ForRent 1; Buy and AllProperties both equal ForSale, the
 * default.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public enum PropertySearchType
    {
        ForSale,
        ForRent,
        Buy = ForSale,
        AllProperties = ForSale
    }
}
