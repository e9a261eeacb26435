/*
 * Sets the app badge to a number or clears it.
 */
namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IBadgeService
    {
        void SetBadgeService(int badgeNumber);
        void ClearBadge();
    }
}
