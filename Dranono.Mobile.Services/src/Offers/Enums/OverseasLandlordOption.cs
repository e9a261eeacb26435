/*
 * Two overseas landlord certificate choices, numbered 1 and 2.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum OverseasLandlordOption
    {
        OverseasLandlordAndHaveOrWillSupplyCertificate = 1,
        UKBasedNoCertificateRequired = 2
    }
}
