/*
 * A view model that adds no members of its own to NativeBaseViewModel.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Diary.ViewModels
{
    public class AvailabilityHelpViewModel : NativeBaseViewModel
    {
        public AvailabilityHelpViewModel()
        {
        }
    }
}
