/*
 * Four tenure kinds numbered 1 to 4; 0 matches no member.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum Tenure
    {
        Freehold = 1,
        Leasehold = 2,
        ShareOfFreehold = 3,
        SharedOwnership = 4
    }
}
