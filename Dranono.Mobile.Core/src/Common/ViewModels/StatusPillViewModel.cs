using Dranono.Mobile.Core.Common.Base;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    /// <summary>
    /// Holds the bindable text and colour of a status pill, each set through SetProperty from the
    /// ObservableObject base.
    /// </summary>
    public class StatusPillViewModel : ObservableObject
    {
        private string _text;

        private StatusPillViewModelColor _color;

        public StatusPillViewModel() { }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public StatusPillViewModelColor Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }
    }
}
