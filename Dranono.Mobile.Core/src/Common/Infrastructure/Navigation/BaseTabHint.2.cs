/*
 * Presentation hint carrying a view model's name, used as the base for tab hints; it passes a null
 * bundle to MvxPresentationHint.
 */
using MvvmCross.ViewModels;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public class BaseTabHint : MvxPresentationHint
    {
        public string ViewModelName { get; private set; }

        public BaseTabHint(string viewModelName)
            : base(null)
        {
            ViewModelName = viewModelName;
        }
    }
}
