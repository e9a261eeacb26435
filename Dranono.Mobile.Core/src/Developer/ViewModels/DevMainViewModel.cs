/*
 * Drives the employee developer menu. The constructor wires each command, prefills the developer
 * credentials from the environment config when they are present, and sets the logging button text.
 * Initialize then reads whether an environment override is allowed and whether QA is currently
 * active. The commands flip global flags in AppGlobals, toggle local log collection, open the
 * config editor and Firebase screens, throw test divide-by-zero exceptions, check the developer
 * password, or switch between QA and the default environment. After an environment switch, the
 * user is told to restart the app.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Environment;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.PushNotifications;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Developer.ViewModels
{
    public class DevMainViewModel : NativeBaseViewModel
    {
        private readonly IDeveloperModeAuthService _developerAuthService;
        private readonly IEnvironmentConfigProvider _environmentConfigProvider;
        private readonly IPushNotificationManager _pushNotificationManager;
        private readonly ILocalLoggingService _localLoggingService;
        private readonly IUserService _userService;
        private bool _qaEnvironmentEnabled;
        private bool _environmentOverrideEnabled;
        private string _devUsername;
        private string _devPassword;
        private bool _developerToolsEnabled;
        private string _qaModeText;
        private string _localLoggingButtonText;
        private string _analyticsButtonText;
        public ICommand RaiseTrackedExceptionCommand { get; set; }
        public ICommand CrashAppCommand { get; set; }
        public ICommand OverrideAppConfigurationCommand { get; set; }

        public ICommand ToggleDiaryCommand { get; set; }

        public ICommand ToggleDemoModeCommand { get; set; }

        public ICommand ActivateDeveloperToolsCommand { get; set; }

        public ICommand ToggleEnvironmentCommand { get; set; }
        public ICommand ViewFirebaseSettingsCommand { get; set; }

        public ICommand ViewLogCommand { get; set; }

        public ICommand GoCommand { get; set; }
        
        public DevMainViewModel(
            IDeveloperModeAuthService developerModeService,
            IEnvironmentConfigProvider environmentConfigProvider,
            IPushNotificationManager pushNotificationManager,
            ILocalLoggingService localLoggingService,
            IUserService userService)
        {
            _developerAuthService = developerModeService;
            _environmentConfigProvider = environmentConfigProvider;
            _pushNotificationManager = pushNotificationManager;
            _localLoggingService = localLoggingService;
            _userService = userService;
            PageTitle = "Employee Access";
            RaiseTrackedExceptionCommand = RateLimitCommandWrapper.Create(RaiseTrackedException);
            CrashAppCommand = RateLimitCommandWrapper.Create(CrashApp);
            OverrideAppConfigurationCommand = RateLimitCommandWrapper.Create(() => _navigationService.Navigate<DevOverrideConfigViewModel>());
            ViewLogCommand = RateLimitCommandWrapper.Create(ViewLog);
            // The task returned by ActivateDeveloperTools is passed to HandleFault with a label
            // instead of being awaited inside the lambda.
            ActivateDeveloperToolsCommand = RateLimitCommandWrapper.Create(() => ActivateDeveloperTools().HandleFault("ActivateDeveloperTools"));
            ToggleEnvironmentCommand = RateLimitCommandWrapper.Create(async () => await ToggleEnvironment());
            ViewFirebaseSettingsCommand = RateLimitCommandWrapper.Create(() => _navigationService.Navigate<DevFirebaseSettingsViewModel>());
            ToggleDiaryCommand = RateLimitCommandWrapper.Create(ToggleDiaryFeature);
            ToggleDemoModeCommand = RateLimitCommandWrapper.Create(ToggleDemoMode);

            // Only non-empty config values are copied, so otherwise the fields keep their null
            // defaults until the user types.
            if (!string.IsNullOrEmpty(_environmentConfigProvider.Config.UKUsername))
            {
                DevUsername = _environmentConfigProvider.Config.UKUsername;
            }
            if (!string.IsNullOrEmpty(_environmentConfigProvider.Config.UKPassword))
            {
                DevPassword = _environmentConfigProvider.Config.UKPassword;
            }

            UpdateButtonTitle();
        }

        private void UpdateButtonTitle()
        {
            // The label reflects the current state: while logs are being collected it offers the
            // transfer, and otherwise it offers to enable logging.
            LocalLoggingButtonText = _localLoggingService.LocalCollectionEnabled ? "Trasfer Log to clipboard" : "Enable Local Logging";
        }

        private void ViewLog()
        {
            // Works as a two-state toggle. While logs are being collected, it copies them to the
            // clipboard and turns collection off; otherwise it turns collection on. The button
            // text is refreshed on both paths.
            if (_localLoggingService.LocalCollectionEnabled)
            {
                _localLoggingService.TransferMessagesToClipboard();
                _localLoggingService.LocalCollectionEnabled = false;
                _messageDialog.ShowToast("Logs transfered and logging disabled");
                UpdateButtonTitle();
                return;
            }
            _localLoggingService.LocalCollectionEnabled = true;
            _messageDialog.ShowToast("Local logging enabled");
            UpdateButtonTitle();
        }

        private void ToggleDemoMode()
        {
            // Passes this view model and the negation of the current global flag, so each call
            // flips demo mode.
            DemoModeHelper.ToggleDemoMode(this, !AppGlobals.EnableDemoMode);
        }

        private void ToggleDiaryFeature()
        {
            // Flips a process-wide flag, and the toast reports its new value.
            AppGlobals.EnableDiary = !AppGlobals.EnableDiary;
            _messageDialog.ShowToast($"EnableDiary is now: {AppGlobals.EnableDiary}");
        }

        private void CrashApp()
        {
            _logger.Info("About to crash the app.");
            var zero = 0;
            // Integer division by a zero variable throws DivideByZeroException at run time, and
            // nothing in this method catches it.
            var result = 1 / zero;
        }

        private void RaiseTrackedException()
        {
            try
            {
                _logger.Info("About to raise non fatal error.");
                var zero = 0;
                // This is the same division, but the exception is caught, logged and sent to the
                // event tracker as a UX exception together with the AppGlobals dictionary, so the
                // app keeps running.
                var result = 1 / zero;
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
                _eventTrackerService.TrackException(e, EventAreaTypes.UX, nameof(DevMainViewModel) + "." + nameof(RaiseTrackedException), "DeveloperTest", AppGlobals.ToDictionary(true));
            }

            // The dialog is resolved from the container rather than taken from the inherited
            // _messageDialog field, and the null-conditional call skips the toast if no dialog is
            // registered.
            var messageDialog = IoC.Container.TryGet<IMessageDialog>();
            messageDialog?.ShowToast("Test Exception Raised!", TimeSpan.FromSeconds(6));
        }

        private async Task ToggleEnvironment()
        {
            try
            {
                // QA is already active, so the environment is reset to the default and the flag is
                // cleared.
                if (QAEnvironmentEnabled) //Already switched. 
                {
                    _environmentConfigProvider.ResetEnvironment();
                    QAEnvironmentEnabled = false;
                    // This loop never exits. The alert appears again each time it is dismissed,
                    // and the method neither returns nor reaches the activation path below.
                    while (true)
                    {
                        await _messageDialog.AlertAsync("QA Environment deactivated - Close and restart app NOW for the changes to take effect.");
                    }
                }

                // The new QA config stores the current DevUsername and DevPassword, and crash
                // reporting is turned on for every platform except Android.
                _environmentConfigProvider.SetEnvironment(new EnvironmentConfig(PbEnvironment.QA)
                {
                    UKUsername = DevUsername,
                    UKPassword = DevPassword,
                    CrashReportingEnabled = !_deviceService.IsAndroid()
                });
                QAEnvironmentEnabled = true;

                // A logged-in user is logged out, and push registration is dropped, before the
                // restart prompt.
                if (AuthenticationHelper.LoggedInUser.IsLoggedIn)
                {
                    await _userService.Logout();
                }

                _pushNotificationManager.UnregisterForPushNotifications(false);

                // As in the deactivation path, the prompt repeats endlessly after each dismissal.
                while (true)
                {
                    await _messageDialog.AlertAsync("QA Environment activated - Close and Restart app NOW for the changes to take effect.");
                }
            }
            catch (Exception ex)
            {
                // A failure before either loop, for example from SetEnvironment, Logout or the
                // push unregistration, ends up here and is shown as a toast.
                _messageDialog.ShowToast($"An unexpected error ({ex.Message}) has occured while trying to switch environments. Please try again");
            }
        }

        private async Task ActivateDeveloperTools()
        {
            // IsInitialising stays raised for the whole check and is cleared in finally, whether
            // the check succeeds, fails or throws.
            IsInitialising = true;
            try
            {
                // The check uses whatever DevUsername and DevPassword hold at the moment,
                // including values prefilled from config.
                DeveloperToolsEnabled =
                    await _developerAuthService.IsValidDeveloperPassword(DevUsername, DevPassword);
                if (DeveloperToolsEnabled)
                {
                    _messageDialog.ShowToast("Password accepted");
                    return;
                }

                _messageDialog.ShowToast("Password not accepted");
            }
            catch (Exception ex)
            {
                _messageDialog.ShowToast("Error: " + ex.Message, TimeSpan.FromSeconds(5));
            }
            finally
            {
                IsInitialising = false;
            }
        }

        public override Task Initialize()
        {
            EnvironmentOverrideEnabled = _environmentConfigProvider.IsEnvironmentOverrideAllowed();
            // The QA state is derived from the active config's environment, and assigning it also
            // sets the button text and the global flag.
            QAEnvironmentEnabled = _environmentConfigProvider.Config.Environment == PbEnvironment.QA;
            return base.Initialize();
        }

        public bool QAEnvironmentEnabled
        {
            get => _qaEnvironmentEnabled;
            set
            {
                // Unlike the other properties, this setter does not go through RaiseAndUpdate; the
                // field is assigned directly and the visible change comes through QAModeText.
                _qaEnvironmentEnabled = value;
                QAModeText = value ?
                    "Deactivate QA Environment" :
                    "Activate QA Environment";
                // The value is mirrored into AppGlobals so code outside this view model can read
                // the QA state.
                AppGlobals.QaEnvironmentEnabled = value;
            }
        }

        public bool EnvironmentOverrideEnabled
        {
            get => _environmentOverrideEnabled;
            set => RaiseAndUpdate(ref _environmentOverrideEnabled, value);
        }

        public string DevUsername
        {
            get => _devUsername;
            set => RaiseAndUpdate(ref _devUsername, value);
        }

        public string DevPassword
        {
            get => _devPassword;
            set => RaiseAndUpdate(ref _devPassword, value);
        }

        public bool DeveloperToolsEnabled
        {
            get => _developerToolsEnabled;
            set => RaiseAndUpdate(ref _developerToolsEnabled, value);
        }

        public string QAModeText
        {
            get => _qaModeText;
            set => RaiseAndUpdate(ref _qaModeText, value);
        }

        public string LocalLoggingButtonText
        {
            get => _localLoggingButtonText;
            set => RaiseAndUpdate(ref _localLoggingButtonText, value);
        }

        public string AnalyticsButtonText
        {
            get => _analyticsButtonText;
            set => RaiseAndUpdate(ref _analyticsButtonText, value);
        }
    }
}
