// Stand-in for the Android MessageDialog (Droid Utils/MessageDialog.cs, built on Acr.UserDialogs and
// Android toasts): dialogs, toasts and snackbars print to the console; a confirm, prompt or choice
// reads its answer from the console's next input line.
using System;
using System.Threading.Tasks;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Utils.Interfaces;

namespace Dranono.Mobile.Droid.Utils
{
    public class MessageDialog : IMessageDialog
    {
        private readonly ConsoleShell _shell;
        private (string Text, long Item) _shown;
        private string _repeated;

        public MessageDialog(ConsoleShell shell)
        {
            _shell = shell;
        }

        public void Alert(string message, string title = null, string okButtonText = "OK", Action onAction = null)
            => AlertAsync(message, title, okButtonText).ContinueWith(_ => onAction?.Invoke());

        /// <summary>
        /// Printed and closed at once; but the same alert shown again within one piece of the UI
        /// thread's work (code that shows it in a loop until the app is restarted) waits for the
        /// next line as its OK, and so does each time it comes again, as the phone shows the next
        /// one only once the first is closed.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okButtonText = "OK")
        {
            var text = $"[alert] {Join(title, message)} [{okButtonText}]";
            var shown = (text, _shell.Ui.Item);
            if (_shell.Ui.IsCurrent && (_shown == shown || _repeated == text))
            {
                _repeated = text;
                return _shell.Ask(text);
            }
            _shown = shown;
            _repeated = null;
            _shell.Print(text);
            return Task.CompletedTask;
        }

        public void ErrorAlert(string message, Action onAction = null) => Alert(message, "Error", "OK", onAction);

        public Task ErrorAlertAsync(string message) => AlertAsync(message, "Error");

        public void Confirm(string message, string title = null, string okButtonText = "OK", Action<bool> onAction = null, string cancelButtonText = null)
            => ConfirmAsync(message, title, okButtonText, cancelButtonText).ContinueWith(answer => onAction?.Invoke(answer.Result));

        /// <summary>
        /// The answer is the OK button's text (or "y"); anything else is the cancel button.
        /// </summary>
        public async Task<bool> ConfirmAsync(string message, string title = null, string okButtonText = "OK", string cancelButtonText = null)
        {
            var answer = await _shell.Ask($"[confirm] {Join(title, message)} [{okButtonText} / {cancelButtonText ?? "Cancel"}]");
            return IsAnswer(answer, okButtonText) || IsAnswer(answer, "y");
        }

        /// <summary>
        /// An empty line cancels when the prompt can be cancelled.
        /// </summary>
        public async Task<MessageDialogPromptResult> PromptAsync(string message, bool cancellable, MessageDialogInputType promptType, int? maxLength, string title = null, string okButtonText = "OK", string cancelButtonText = null)
        {
            var answer = await _shell.Ask($"[prompt {promptType}] {Join(title, message)}");
            if (maxLength.HasValue && answer.Length > maxLength.Value)
                answer = answer.Substring(0, maxLength.Value);
            return new MessageDialogPromptResult { Value = answer, okChosen = !(cancellable && answer.Length == 0) };
        }

        public void ShowLoadingDialog(string message = "", MessageDialogMaskType dialogMaskType = MessageDialogMaskType.Black)
            => _shell.Print($"[loading] {message}");

        public void HideLoadingDialog()
        {
        }

        public async Task<TimeSpan?> TimePromptAsync(string title, string okButtonText = "OK", string cancelButtonText = null)
            => TimeSpan.TryParse(await _shell.Ask($"[time hh:mm] {title}"), out var time) ? time : (TimeSpan?)null;

        public async Task<DateTime?> DatePromptAsync(string title, DateTime? minDate, DateTime? maxDate, string okButtonText = "OK", string cancelButtonText = null)
        {
            if (!DateTime.TryParse(await _shell.Ask($"[date yyyy-mm-dd] {title}"), out var date))
                return null;
            if (minDate.HasValue && date < minDate.Value)
                return minDate;
            return maxDate.HasValue && date > maxDate.Value ? maxDate : date;
        }

        /// <summary>
        /// The answer is a button's text or its number in the list printed.
        /// </summary>
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var choices = new System.Collections.Generic.List<string>();
            if (destruction != null)
                choices.Add(destruction);
            choices.AddRange(buttons);
            if (cancel != null)
                choices.Add(cancel);
            return Choose(title, choices.ToArray(), cancel);
        }

        public Task<string> BottomSheetDialog(string title, params string[] buttons) => Choose(title, buttons, "");

        public void ShowToast(string message, TimeSpan? timeout = null) => _shell.Print($"[toast] {message}");

        public void ShowSnackbar(string message, string buttonText = null, Func<Task> buttonAction = null, Func<Task> dismissCallback = null, Func<Task> showCallback = null)
        {
            if (string.IsNullOrEmpty(message))
                return;
            showCallback?.Invoke();
            _shell.Print($"[snackbar] {message}" + (buttonText == null ? "" : $" [{buttonText}]"));
            dismissCallback?.Invoke();
        }

        public void ShowToastForXFPage(string message, TimeSpan? timeout = null) => ShowToast(message, timeout);

        private async Task<string> Choose(string title, string[] buttons, string none)
        {
            var list = string.Join(" / ", Array.ConvertAll(buttons, b => $"{Array.IndexOf(buttons, b) + 1}. {b}"));
            var answer = await _shell.Ask($"[choose] {title} [{list}]");
            if (int.TryParse(answer, out var number) && number > 0 && number <= buttons.Length)
                return buttons[number - 1];
            return Array.Find(buttons, b => IsAnswer(answer, b)) ?? none;
        }

        private static bool IsAnswer(string answer, string button)
            => button != null && string.Equals(answer?.Trim(), button, StringComparison.OrdinalIgnoreCase);

        private static string Join(string title, string message) => string.IsNullOrEmpty(title) ? message : $"{title}: {message}";
    }
}
