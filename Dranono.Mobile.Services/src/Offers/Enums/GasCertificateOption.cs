/*
 * Four gas certificate choices numbered 1 to 4; 0 is undefined.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum GasCertificateOption
    {
        RequestDranonoArrange = 1,
        EmailedCertificate = 2,
        WillSupplyBeforeTenancyStarts = 3,
        NoRequirement = 4
    }
}
