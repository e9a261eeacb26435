/*
 * Property type filter for UK searches; Any is 0, so an unset field reads as Any.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public enum PropertyTypeUk
    {
        Any = 0,
        House = 1,
        Bungalow = 2,
        Flat = 3,
        Land = 4,
        Commercial = 5,
        Other = 6
    }
}
