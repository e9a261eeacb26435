/*
 * Holds one floor plan URL for binding and raises a change notification when it is set.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class FloorPlanViewModel : NativeBaseViewModel
    {
        public FloorPlanViewModel()
        {
        }

        private string _floorPlanUrl;
        public string FloorPlanUrl
        {
            get => _floorPlanUrl;
            set => RaiseAndUpdate(ref _floorPlanUrl, value);
        }
    }
}
