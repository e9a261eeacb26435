/*
 * Holds one suggestion's selected state, storing IsSelected into its backing field through the
 * base ViewModel's RaiseAndUpdate.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Common.Utils.Controls
{
    public class SuggestionItem : ViewModel
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                RaiseAndUpdate(ref _isSelected, value);
            }
        }
    }
}
