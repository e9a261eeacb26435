/*
 * Numbers the purposes from 1, so a default-initialised ViewingPurpose is 0 and matches no named
 * member.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum ViewingPurpose
    {
        ToOccupy = 1,
        DevelopmentOpportunity = 2,
        Investment = 3
    }
}
