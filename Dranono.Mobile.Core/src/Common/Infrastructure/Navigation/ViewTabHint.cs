/*
 * Tab hint sent by NavigateFromTab on iOS to select a tab by view model name.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public class ViewTabHint : BaseTabHint
    {
        public ViewTabHint(string viewModelName)
            : base(viewModelName)
        {
        }
    }
}
