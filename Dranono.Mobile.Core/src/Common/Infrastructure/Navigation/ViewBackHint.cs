/*
 * Hint carrying how many views to go back; NavigationService.GoBackView sends it with a default
 * count of 1.
 */
using MvvmCross.ViewModels;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public class ViewBackHint : MvxPresentationHint
    {
        public int NumberOfViews { get; protected set; }

        public ViewBackHint(int numberOfScreens) : base(null)
        {
            NumberOfViews = numberOfScreens;
        }
    }
}
