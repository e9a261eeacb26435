/*
 * Adds and removes BasePopupPage popups, either a given page or the last one.
 */
using Dranono.Mobile.Core.Common.Base;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public interface IPopupNavigation
    {
        void AddPopup(BasePopupPage page);
        void RemovePopup(BasePopupPage page);
        void RemoveLastPopup();
    }
}
