/*
 * Observable chip state: a title and a selected flag that raise change notifications. A generic
 * subclass adds a typed Data payload to each chip, which also raises a notification when set.
 */
using Dranono.Mobile.Core.Common.Base;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class ChipItemViewModel : ObservableObject
    {
        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        
        private bool _selected;

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }
    }

    public class ChipItemViewModel<T> : ChipItemViewModel
    {
        private T _data;

        public T Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }
    }
}
