/*
 * Declares synchronous tab commands keyed by NavigationTabType, together with the enum itself.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public interface ITabBarNavigationService
    {
        void SelectTab(NavigationTabType navigationTab);
        void NavigateToTabRoot(NavigationTabType navigationTab);
        void PopCurrentTabStackToRoot();
    }
    
    public enum NavigationTabType
    {
        /// <summary>
        /// Uknown is fixed at 0, the default of an unset NavigationTabType, and the tabs that
        /// follow take the values 1 to 5.
        /// </summary>
        Uknown = 0,
        HomeTab,
        PropertySearchTab,
        NotificationsTab,
        MenuTab,
        MessagesTab
    }
}
