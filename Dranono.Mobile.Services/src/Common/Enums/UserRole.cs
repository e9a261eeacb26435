/*
 * Numbers the roles from 1, so a default-initialised UserRole is 0 and matches no named member.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum UserRole
    {
        Buyer = 1,
        Seller = 2,
        Tenant = 3,
        Landlord = 4,
    }
}
