/*
 * Main tenant, additional tenant or additional occupier, numbered 1 to 3.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum TenantType
    {
        MainTenant = 1,
        AdditionalTenant = 2,
        AdditionalOccupier = 3
    }
}
