namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// Numbered from 1; default 0 is undefined.
    /// </summary>
    public enum ContactNumberType
    {
        Home = 1,
        Mobile = 2,
        Other = 3
    }
}
