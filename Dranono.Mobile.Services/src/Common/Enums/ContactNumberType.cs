namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// Numbered from 1; default 0 is undefined.
    /// </summary>
    public enum ContactNumberType
    {
        Home = 1,
        Mobile = 2,
        Other = 3,
        /// <summary>
        /// A number for the property itself, such as a landlord's or agent's line.
        /// </summary>
        DranonoProperty = 4,
        Landline = Home,
        Work = Other
    }
}
