namespace Dranono.Mobile.Services.Property.Enums
{
    /// <summary>
    /// Certificate types from 1; Rd1 shares HomeReport's value 3, so the two cannot be told apart.
    /// </summary>
    public enum RegulatoryCertificateType
    {
        Epc = 1,
        Hmo = 2,
        HomeReport = 3,
        Rd1 = HomeReport,
    }
}
