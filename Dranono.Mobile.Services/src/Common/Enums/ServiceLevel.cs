/*
 * Explicit values: RentCollect 0, FullyManaged 1 and TenantFind 2.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum ServiceLevel
    {
        RentCollect = 0,
        FullyManaged = 1,
        TenantFind = 2
    }
}
