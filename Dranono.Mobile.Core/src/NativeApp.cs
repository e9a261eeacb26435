/*
 * Sets up the MvvmCross application and reacts to app-wide messages. Initialize registers AppStart
 * as the custom start and records the first-session flag through FirstSessionHelper. The login
 * handler stores the logged-in user and, when an event tracker is registered, refreshes its
 * session details. The two retry handlers drive the loading dialog and do nothing when no
 * IMessageDialog is registered.
 */
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using MvvmCross;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Dranono.Mobile.Services.Common.AppMessages;
using Dranono.Mobile.Services.Common.Utils.Interfaces;

namespace Dranono.Mobile.Core
{
    public class NativeApp : MvxApplication
    {
        /// <summary>
        /// Starts as true and can only be set from inside this class.
        /// </summary>
        public static bool IsInForegroundMode { get; private set; } = true;

        public override void Initialize()
        {
            #pragma warning disable 618
            // Warning 618 (use of an obsolete member) is switched off only around this call,
            // because RegisterCustomAppStart is marked obsolete.
            RegisterCustomAppStart<AppStart>();
            #pragma warning restore 618
            var firstSessionHelper = new FirstSessionHelper();
            firstSessionHelper.SetFirstSessionFlag();
        }
        protected override IMvxViewModelLocator CreateDefaultViewModelLocator() => base.CreateDefaultViewModelLocator();

        internal void HandleUserLogin(LoggedInMessage obj)
        {
            AuthenticationHelper.UserLoggedIn(obj.UserModel);
            var eventTracker = IoC.Container.TryGet<IEventTrackerService>();
            // Reads AuthenticationHelper.LoggedInUser after UserLoggedIn has stored it, so the
            // tracker gets the user that was just logged in.
            eventTracker?.UpdateUserSessionDetails(AuthenticationHelper.LoggedInUser);
        }

        internal void HandleRetryRequest(RetryingRequestMessage message)
        {
            var messageDialog = IoC.Container.TryGet<IMessageDialog>();
            if (messageDialog != null)
            {
                // Hides the current dialog first so the retry text replaces it. For example,
                // attempt 2 with a limit of 3 shows "Retrying (Attempt 2 of 3)".
                messageDialog.HideLoadingDialog();
                var messageText = $"Retrying (Attempt {message.Attempt.CurrentRetryCount} of {message.Attempt.RetryLimit})";
                messageDialog.ShowLoadingDialog(messageText);
            }
        }

        internal void HandleRetryRequestEnded(RetryingRequestEndedMessage obj)
        {
            var messageDialog = IoC.Container.TryGet<IMessageDialog>();
            if (messageDialog != null)
            {
                messageDialog.HideLoadingDialog();
            }
        }
    }
}
