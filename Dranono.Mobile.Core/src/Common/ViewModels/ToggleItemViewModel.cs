/*
 * Holds one selectable toggle option: an Id, display Text and IsSelected flag, each set through
 * SetProperty from the ObservableObject base.
 */
using Dranono.Mobile.Core.Common.Base;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class ToggleItemViewModel : ObservableObject
    {
        private int _id;

        private string _text;

        private bool _isSelected;

        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
