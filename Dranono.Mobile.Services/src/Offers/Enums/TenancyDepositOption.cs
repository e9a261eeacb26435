/*
 * Two deposit protection choices, numbered 1 and 2.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum TenancyDepositOption
    {
        RetainInDranonoDepositProtectionschemeAccount = 1,
        WillSupplyDepositProtectionCertificate = 2
    }
}
