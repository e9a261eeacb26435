/*
 * Shows the screen used when app startup stops, picking the message text and whether the Continue
 * and Update buttons are hidden from the connection state and the end reason. Prepare reads the
 * reason from the navigation parameters and then calls UpdateUI. Each connectivity change calls
 * UpdateUI again, so the screen moves between the offline text and the text for that reason.
 * Continue opens MainViewModel, and Update opens the store page through a launcher taken from the
 * container. The three display properties go through RaiseAndUpdate so bound views refresh.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using System.Collections.Generic;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Common.Infrastructure;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class InitializationHaltedViewModel : NativeBaseViewModel
    {
        private string _haltMessage;
        private bool _hideContinueButton;
        private bool _hideUpdateButton;

        /// <summary>
        /// When Prepare finds no "EndReason" key, this keeps whatever value it already held, and
        /// UpdateUI switches on that value.
        /// </summary>
        public InitializeEndReason EndReason { get; set; }
        /// <summary>
        /// Each read of these command properties builds a new command instance.
        /// </summary>
        public IMvxCommand ContinueCommand => new MvxAsyncCommand(HandleContinue);
        public IMvxCommand UpdateCommand => new MvxCommand(GotoStorePage);

        private void GotoStorePage()
        {
            // The launcher is resolved from the container when the button is tapped, not injected
            // through the constructor.
            var storeActivityLauncher = IoC.Container.Get<IStoreActivityLauncher>();
            storeActivityLauncher.RedirectToPbAppStorePage();
        }

        private async Task HandleContinue()
        {
            await _navigationService.Navigate<MainViewModel>();
        }

        /// <summary>
        /// The stored value is unboxed as InitializeEndReason. UpdateUI runs whether or not the key
        /// is present.
        /// </summary>
        public override void Prepare(IDictionary<string, object> parameter)
        {
            if (parameter.ContainsKey("EndReason"))
            {
                EndReason = (InitializeEndReason)parameter["EndReason"];;
            }

            UpdateUI();
        }

        /// <summary>
        /// The base handler runs first, and UpdateUI then reads IsOnline after it.
        /// </summary>
        protected override void HandleConnectivityChanged(bool isOnline)
        {
            base.HandleConnectivityChanged(isOnline);

            UpdateUI();
        }

        private void UpdateUI()
        {
            // Being offline takes priority over every end reason and hides both buttons. The
            // screen only changes once a later connectivity change runs this method again.
            if (!IsOnline)
            {
                HaltMessage =
                    "We’re sorry but we can’t reach Dranono HQ at the moment please check your internet connection and try again. If the problem persists please contact us at 'app@hearthway.example'";
                HideContinueButton = true;
                HideUpdateButton = true;
            }
            else
            {
                // Mapping: minimum version shows only Update, recommended version shows both
                // buttons, and config fetch or load errors reuse the offline text with no buttons.
                // Exception and any unlisted value hide both buttons.
                switch (EndReason)
                {
                    case InitializeEndReason.AppBelowMinimumVersion:

                        HaltMessage =
                            "Sorry, you're using an out dated version of the app. Please download the latest version to continue, or visit our website www.hearthway.example";
                        HideContinueButton = true;
                        HideUpdateButton = false;
                        break;

                    // This is the only case that leaves Continue visible, so the user can go on
                    // with the older version.
                    case InitializeEndReason.AppBelowRecommendedVersion:

                        HaltMessage =
                            "You're using an older version of the app. It's recommended to download the latest version to use the newest features available. Or press the button below to continue using the older version.";
                        HideContinueButton = false;
                        HideUpdateButton = false;
                        break;

                    case InitializeEndReason.AppConfigFetchError:
                    case InitializeEndReason.AppConfigLoadError:

                        HaltMessage =
                            "We’re sorry but we can’t reach Dranono HQ at the moment please check your internet connection and try again. If the problem persists please contact us at 'app@hearthway.example'";
                        HideContinueButton = true;
                        HideUpdateButton = true;
                        break;

                    case InitializeEndReason.Exception:

                        HaltMessage =
                            "Whoops! We're sorry something went wrong, please check your internet connection and try again. \r\n If the problem persists please contact us at 'app@hearthway.example'";
                        HideContinueButton = true;
                        HideUpdateButton = true;
                        break;

                    // Covers any reason not listed above, and asks the user to reinstall.
                    default:
                        HaltMessage =
                            "Whoops! We're sorry something went wrong, please remove and reinstall the app";
                        HideContinueButton = true;
                        HideUpdateButton = true;
                        break;
                }
            }
        }

        /// <summary>
        /// The setter goes through RaiseAndUpdate so that bound views are notified of the new text.
        /// </summary>
        public string HaltMessage
        {
            get => _haltMessage;
            set => RaiseAndUpdate(ref _haltMessage, value);
        }

        public bool HideContinueButton
        {
            get => _hideContinueButton;
            set => RaiseAndUpdate(ref _hideContinueButton, value);
        }

        public bool HideUpdateButton
        {
            get => _hideUpdateButton;
            set => RaiseAndUpdate(ref _hideUpdateButton, value);
        }
    }
}
