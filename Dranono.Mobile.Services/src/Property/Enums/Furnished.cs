namespace Dranono.Mobile.Services.Property.Enums
{
    /// <summary>
    /// Furnishing states numbered from 1, so the default value 0 matches no member.
    /// </summary>
    public enum Furnished
    {
        Furnished = 1,
        PartFurnished = 2,
        Unfurnished = 3
    }
}
