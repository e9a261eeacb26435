/*
 * Property types for valuation comparables, numbered 1 to 17 with no zero member, so a default
 * value matches no name. Overlapping terms such as Townhouse and Townhome each have their own
 * number.
 */
namespace Dranono.Mobile.Services.Valuations.Enums
{
    public enum ComparablePropertyType
    {
        Detached = 1,
        SemiDetached = 2,
        Terraced = 3,
        Flat = 4,
        Maisonette = 5,
        House = 6,
        Unit = 7,
        Duplex = 8,
        Townhouse = 9,
        Apartment = 10,
        Land = 11,
        SingleFamily = 12,
        Condo = 13,
        Townhome =14,
        Manufactured = 15,
        Other = 16,
        MultiFamily = 17
    }
}
