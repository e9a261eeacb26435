/*
 * Contract for user-facing dialogs: alerts, confirmations, text, time and date prompts, action and
 * bottom sheets, a loading overlay, toasts and a snackbar. Several come in two forms, one taking a
 * callback and one that can be awaited.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Services.Common.Utils.Interfaces
{
    public interface IMessageDialog
    {
        /// <summary>
        /// Being void, this form gives its result only through onAction; OK is the default button
        /// text.
        /// </summary>
        void Alert(string message, string title = null, string okButtonText = "OK", Action onAction = null);
        Task AlertAsync(string message, string title = null, string okButtonText = "OK");
        void ErrorAlert(string message, Action onAction = null);
        Task ErrorAlertAsync(string message);
        /// <summary>
        /// onAction receives the bool choice, and the cancel button text defaults to null.
        /// </summary>
        void Confirm(string message, string title = null, string okButtonText = "OK", Action<bool> onAction = null, string cancelButtonText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okButtonText = "OK", string cancelButtonText = null);
        Task<MessageDialogPromptResult> PromptAsync(string message, bool cancellable, MessageDialogInputType promptType, int? maxLength, string title = null, string okButtonText = "OK", string cancelButtonText = null);
        /// <summary>
        /// The default message is empty and the default mask is black; HideLoadingDialog is the
        /// counterpart call.
        /// </summary>
        void ShowLoadingDialog(string message = "", MessageDialogMaskType dialogMaskType = MessageDialogMaskType.Black);
        void HideLoadingDialog();
        /// <summary>
        /// The time and date results are nullable, and both date bounds are optional.
        /// </summary>
        Task<TimeSpan?> TimePromptAsync(string title, string okButtonText = "OK", string cancelButtonText = null);
        Task<DateTime?> DatePromptAsync(string title, DateTime? minDate, DateTime? maxDate, string okButtonText = "OK", string cancelButtonText = null);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
        Task<string> BottomSheetDialog(string title, params string[] buttons);
        void ShowToast(string message, TimeSpan? timeout = null);
        /// <summary>
        /// Each snackbar callback is an optional async Func&lt;Task&gt;.
        /// </summary>
        void ShowSnackbar(string message, string buttonText = null, Func<Task> buttonAction = null, Func<Task> dismissCallback = null, Func<Task> showCallback = null);
        void ShowToastForXFPage(string message, TimeSpan? timeout = null);
    }
}
