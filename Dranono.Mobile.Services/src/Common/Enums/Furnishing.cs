/*
 * Three furnishing levels numbered 0 to 2; Furnished is the default.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum Furnishing
    {
        Furnished,
        PartFurnished,
        Unfurnished
    }
}
