/*
 * Three letting service tiers, numbered 1 to 3.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum LettingServiceLevel
    {
        TenantFind = 1,
        RentCollect = 2,
        FullyManaged = 3
    }
}
