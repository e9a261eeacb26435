/*
 * Holds a toggle whose Text follows IsToggled. Each IsToggled set stores the value and then calls
 * BindText, which copies YesText or NoText into Text.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Common.ViewModels.InputViewModel
{
    public class ToggleInputViewModel : ViewModel
    {
        private string _text;

        public string YesText { get; set; }

        public string NoText { get; set; }

        public string Text
        {
            get => _text;
            set => RaiseAndUpdate(ref _text, value);
        }

        private bool _isToggled;

        public bool IsToggled
        {
            get => _isToggled;
            set {
                // Changing YesText or NoText alone leaves Text stale until IsToggled is set again
                // or BindText is called.
                RaiseAndUpdate(ref _isToggled, value);
                BindText();
            }
        }

        public void BindText()
        {
            Text = IsToggled ? YesText : NoText;
        }
    }
}
