/*
 * Declares badge operations on a Xamarin.Forms ToolbarItem within a Page, with settable badge
 * background and text Colors.
 */
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces
{
    public interface IToolbarItemBadgeService
    {
        void RefreshBadge(Page page, ToolbarItem item);
        void SetBadge(Page page, ToolbarItem item, int value);
        void SetInitalBadageValue(int value);

        Color BackgroundColor { get; set; }
        Color TextColor { get; set; }
    }
}
