/*
 * Shows transient user messages on Android: Material snackbars with an optional action button and
 * show/dismiss callbacks, bottom-sheet option pickers whose choice is returned as a task, and
 * toasts posted to the main thread. Each method checks the current activity through
 * Xamarin.Essentials and does nothing, or returns an empty result, when there is no usable
 * activity. SnackbarCallback bridges the Java snackbar lifecycle events to the async delegates
 * passed into ShowSnackbar.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using AndroidX.Fragment.App;
using Google.Android.Material.Snackbar;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.Services;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Xamarin.Essentials;

namespace Dranono.Mobile.Droid.Utils
{
    /// <summary>
    /// Forwards snackbar shown and dismissed events to optional delegates. Each delegate is started
    /// without its task being awaited.
    /// </summary>
    internal class SnackbarCallback : BaseTransientBottomBar.BaseCallback
    {
        public Func<Task> _dismissedCallBack;
        public Func<Task> _shownCallBack;

        public SnackbarCallback(Func<Task> dismissedCallBack, Func<Task> shownCallBack)
        {
            _dismissedCallBack = dismissedCallBack;
            _shownCallBack = shownCallBack;
        }

        public override void OnDismissed(Java.Lang.Object transientBottomBar, int e)
        {
            base.OnDismissed(transientBottomBar, e);
            _dismissedCallBack?.Invoke();
        }

        public override void OnShown(Java.Lang.Object transientBottomBar)
        {
            base.OnShown(transientBottomBar);
            _shownCallBack?.Invoke();
        }
    }

    public class MessageDialog : BaseMessageDialog, IMessageDialog
    {
        public MessageDialog() : base(Resource.Style.PbDatePickerTheme)
        {
        }

        public override void ShowSnackbar(
            string message,
            string buttonText = null,
            Func<Task> buttonAction = null,
            Func<Task> dismissCallback = null,
            Func<Task> showCallback = null)
        {
            // Each guard below returns without showing anything: an empty message, no application
            // context, no root view of the current activity, or an activity that is finishing.
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            var context = global::Android.App.Application.Context;
            if (context == null)
            {
                return;
            }

            var view = Platform.CurrentActivity?.Window?.DecorView?.RootView;
            if (view == null)
            {
                return;
            }

            if (Platform.CurrentActivity == null || Platform.CurrentActivity.IsFinishing)
            {
                return;
            }

            // The snackbar attaches to the window's content view, falling back to the decor root
            // view when the content view is not found.
            Snackbar snackbar = Snackbar.Make(view.FindViewById(Android.Resource.Id.Content) ?? view,
                                              message,
                                              Snackbar.LengthLong);
            snackbar.SetBackgroundTint(AndroidX.Core.Content.ContextCompat.GetColor(context, Resource.Color.color1_500));
            snackbar.SetTextColor((int)Android.Graphics.Color.White);
            snackbar.View.SetBackgroundColor(Android.Graphics.Color.ParseColor(context.Resources.GetString(Resource.Color.color1_500)));
            SnackbarCallback dismissCallbackObj = new SnackbarCallback(dismissCallback, showCallback);
            snackbar.AddCallback(dismissCallbackObj);
            // The action button is added only when button text is given. Tapping it starts
            // buttonAction, which may be null.
            if (!string.IsNullOrEmpty(buttonText))
            {
                snackbar.SetAction(buttonText, (obj) =>
                {
                    buttonAction?.Invoke();
                });
                snackbar.SetActionTextColor((int)Android.Graphics.Color.White);
            }
            snackbar.Show();
        }

        public override Task<string> BottomSheetDialog(string title, params string[] buttons)
        {
            // The task completes with the chosen button text, or with an empty string when the
            // sheet is dismissed or cannot be shown.
            var tcs = new TaskCompletionSource<string>();

            var context = Platform.CurrentActivity;

            if (!(context is FragmentActivity activity) || activity.IsFinishing)
            {
                tcs.TrySetResult("");
                return tcs.Task;
            }

            var bottomSheet = new BottomSheet();
            bottomSheet.Title = title;
            foreach (var button in buttons)
            {
                // TrySetResult lets the first outcome win, so a dismissal after an option was
                // picked does not overwrite the picked text.
                bottomSheet.Options.Add(new BottomSheetOption
                {
                    Text = button,
                    Action = () => tcs.TrySetResult(button)
                });
            }

            bottomSheet.DismissAction = () => tcs.TrySetResult("");
            bottomSheet.Show(activity.SupportFragmentManager, bottomSheet.Tag);
            return tcs.Task;
        }

        /// <summary>
        /// Toasts are posted to the main thread through Xamarin.Essentials here and through
        /// Xamarin.Forms in ShowToastForXFPage. Both end in ShowMessageToastDialog.
        /// </summary>
        public override void ShowToast(string message, TimeSpan? timeout = default)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ShowMessageToastDialog(message, timeout);
            });
        }

        public override void ShowToastForXFPage(string message, TimeSpan? timeout = default)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                ShowMessageToastDialog(message, timeout);
            });
        }

        private void ShowMessageToastDialog(string message, TimeSpan? timeout = default, Android.Graphics.Color? backgroundColor = default)
        {
            var context = global::Android.App.Application.Context;
            if (context == null)
            {
                return;
            }

            if (Platform.CurrentActivity == null || Platform.CurrentActivity.IsFinishing)
            {
                return;
            }

            // Only a timeout of at least 3.5 seconds picks the long duration. A 3-second timeout,
            // or no timeout, gives the short one.
            ToastLength duration = timeout.HasValue && timeout.Value.TotalSeconds >= 3.5 ? ToastLength.Long : ToastLength.Short;

            var toast = Toast.MakeText(context, message, duration);

            if (backgroundColor != null)
            {
                // The color matrix ignores the drawable's own colors and outputs the given RGB
                // values as constants while keeping its alpha.
                var filter = new Android.Graphics.ColorMatrixColorFilter(new[] {
                                    0f,0f,0f,0f, backgroundColor.Value.R,
                                    0f,0f,0f,0f, backgroundColor.Value.G,
                                    0f,0f,0f,0f, backgroundColor.Value.B,
                                    0f,0f,0f,1f, 0f });

                toast.View.Background.SetColorFilter(filter);
                // Text color is chosen from the mean of the channels. R 200, G 200, B 100 averages
                // about 166.7, so the text is black.
                var averageColor = ((float)backgroundColor.Value.R + backgroundColor.Value.G + backgroundColor.Value.B) / 3f;
                if (averageColor >= 128)
                {
                    toast.View.FindViewById<TextView>(Android.Resource.Id.Message).SetTextColor(Android.Graphics.Color.Black);
                }
                else
                {
                    toast.View.FindViewById<TextView>(Android.Resource.Id.Message).SetTextColor(Android.Graphics.Color.White);
                }
            }

            toast.Show();
        }
    }
}
