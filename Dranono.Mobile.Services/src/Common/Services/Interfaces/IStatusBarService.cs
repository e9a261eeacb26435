/*
 * Shows or hides the device status bar.
 */
namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IStatusBarService {
        void ShowStatusBar();
        void HideStatusBar();
    }
}
