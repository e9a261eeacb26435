/*
 * Drives the home screen: it works out which login, demo and "my properties" actions to show,
 * tries a cached login at startup and then sends the user on to their chosen home page. On Android
 * the login attempt starts each time the view appears, and on iOS it starts once from ViewCreated.
 * Either way it runs on a pool thread through StartAttemptLoginAsync, which logs in, loads startup
 * data and then navigates. Logged-in, logged-out and demo-mode messages refresh the shown actions,
 * but only between ViewAppearing and ViewDisappearing, where the subscriptions are made and
 * purged.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Logging;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.HomePages;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Account.Services;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;
using System.Windows.Input;
using MvvmCross.Commands;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
    public class HomeViewModel : NativeBaseViewModel
    {
        #region Fields

        private readonly IEnvironmentConfigProvider _environmentConfigProvider;

        private readonly IRedirectionService _redirectionService;

        private readonly IHomePageNavigationService _homePageNavigationService;

        private string _loginButtonText;

        private bool _isUserLoggedIn;

        private bool _isGlobalSearchFeatureEnabled;

        private bool _isDemoModeEnabled;

        private bool _showMyProperties;

        private string _listingPrice;

        private string _advertImageUrl;

        private bool _isUsingAlternativeHomePage;

        #endregion

        public HomeViewModel(
            IEnvironmentConfigProvider environmentConfigProvider,
            IRedirectionService redirectionService,
            IDeviceService deviceService,
            IHomePageNavigationService homePageNavigationService)
        {
            // Worked out once at construction: the QA flag picks the storage host and the platform
            // picks the Android or default image file.
            _advertImageUrl = GetAdvertImageUrl(AppGlobals.QaEnvironmentEnabled, deviceService.IsAndroid());
            _environmentConfigProvider = environmentConfigProvider;
            _redirectionService = redirectionService;
            _homePageNavigationService = homePageNavigationService;
        }

        public ICommand NavigateToLoginCommand => new MvxAsyncCommand(NavigateToLogin);

        private string GetAdvertImageUrl(bool isQAEnvironment, bool isAndroid)
        {
            var storageAccount = isQAEnvironment ? "qa-storage" : "live-storage";

            if (isAndroid)
            {
                return $"https://{storageAccount}.assets.example/web-images/mobile_app/home_advert_android.jpg";
            }

            return $"https://{storageAccount}.assets.example/web-images/mobile_app/home_advert.jpg";
        }

        /// <summary>
        /// Called when a cached login fails. When online it logs the user out so the stale cached
        /// login is not retried, then offers the login page. When offline it only shows a toast and
        /// leaves the cached login in place.
        /// </summary>
        private async Task VoidCachedLoginPrompt(IUserService userService)
        {
            if (IsOnline)
            {
                await userService.Logout();
                // The loading dialog must be gone before the confirm dialog is shown over it.
                _messageDialog.HideLoadingDialog();
                if (
                    await _messageDialog.ConfirmAsync(
                        "Whoops! It looks like something has gone wrong. Please log in again."))
                {
                    await _navigationService.Navigate<LoginViewModel>();
                }
            }
            else
            {
                _messageDialog.ShowToast("You appear to be offline, so we can't log you in right now");
            }
        }

        public override void Start()
        {
            base.Start();
            UpdateAvailableHomeScreenActions();
        }

        /// <summary>
        /// Tries a cached login only when site config exists, a cached login is stored and the user
        /// is not already logged in. On success it publishes the logged-in message, but only after
        /// the consent check succeeds; a failed consent check is handled like a failed login.
        /// HandleLoginChange runs on every path, so the shown actions and button text always
        /// reflect the outcome.
        /// </summary>
        private async Task AttemptLogin()
        {
            if (this.SiteConfig != null)
            {
                var userService = IoC.Container.Get<IUserService>();

                if (userService.IsCachedLoginPresent() && !userService.UserModel.IsLoggedIn)
                {
                    try
                    {
                        // This can run on a pool thread (see StartAttemptLogin), so dialog calls
                        // are marshalled to the main thread.
                        InvokeOnMainThread(() => _messageDialog.ShowLoadingDialog("Logging In", MessageDialogMaskType.Black), true);
                        LoginButtonText = "Please Wait...";

                        var isLoggedIn = await userService.TryCachedLogin();
                        if (!isLoggedIn)
                        {
                            InvokeOnMainThread(_messageDialog.HideLoadingDialog, true);
                            await VoidCachedLoginPrompt(userService);
                            _logger.Log(MvxLogLevel.Warn, () => "Try Cached Login failed");
                        }
                        else
                        {
                            _logger.Log(MvxLogLevel.Debug, () => "Fetched Cached Login Success!");
                            var userConsentResponse = await IoC.Container.Get<IPrivacyConsentService>().HasUserSetMarkingConsents(PrivacyConsentServiceOptionsHelper.UserTaskWithoutRetryJson);
                            if (!userConsentResponse.IsSuccessStatusCode)
                            {
                                InvokeOnMainThread(_messageDialog.HideLoadingDialog, true);
                                await VoidCachedLoginPrompt(userService);
                            }
                            else
                            {
                                _appMessagingCenter.PublishUserLoggedInMessage(this, userService.UserModel);
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when a call above throws, so the loading dialog is never left
                        // on screen.
                        InvokeOnMainThread(_messageDialog.HideLoadingDialog, true);
                    }
                }
            }

            HandleLoginChange();
        }

        private void HandleLoginChange()
        {
            UpdateAvailableHomeScreenActions();
            UpdateLoginButtonText();
        }

        public override void ViewAppearing()
        {
            SubscribeToMessages();
            UpdateAvailableHomeScreenActions();

            // iOS starts its login attempt from ViewCreated, so only Android goes on to log in
            // here, and it does so on every appearance.
            if (!_deviceService.IsAndroid())
            {
                return;
            }

            UpdateLoginButtonText();
            StartAttemptLogin();
        }

        private void StartAttemptLogin()
        {
            if (IsOnline)
            {
               // Run off the calling thread; any exception is not observed here.
               Task.Run(async () => await StartAttemptLoginAsync());
            }
            else
            {
                _messageDialog.Alert("You are now offline and some features will not work until you connect.");
            }
        }

        /// <summary>
        /// The order matters: AttemptLogin must finish first so that LoggedInUser reflects any
        /// cached login before startup data is loaded and the home page is chosen. The QA domain
        /// toast is skipped when the app was opened through a startup link.
        /// </summary>
        public async Task StartAttemptLoginAsync()
        {
            await AttemptLogin();
            if (AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                await ViewModelHelpers.SetHomePageStartupData(AuthenticationHelper.LoggedInUser);
            }

            if (_environmentConfigProvider.Config.Environment == PbEnvironment.QA && !_redirectionService.IsStartupLink)
            {
                _messageDialog.ShowToast($"Domain: {SiteConfig.BaseDomain}", TimeSpan.FromMilliseconds(1500));
            }

            await NavigateToHomePage();
        }

        /// <summary>
        /// Both platforms refresh IsUsingAlternativeHomePage, but only Android navigates to the
        /// startup home page from here.
        /// </summary>
        private async Task NavigateToHomePage()
        {
            if (_deviceService.IsAndroid())
            {
                SetupAlternativeHomePage();
                await _homePageNavigationService.NavigateToHomeOnStartup();
            }
            else
            {
                SetupAlternativeHomePage();
            }
        }

        public override void ViewCreated()
        {
            try
            {
                if (_deviceService.IsiOS())
                {
                    UpdateLoginButtonText();
                    StartAttemptLogin();
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorException("HomeViewModel - Error during startup", ex);
            }
        }

        /// <summary>
        /// Keeps the button text in step with connectivity, for example "Go online to log in" while
        /// offline.
        /// </summary>
        protected override void HandleConnectivityChanged(bool isOnline)
        {
            base.HandleConnectivityChanged(isOnline);
            UpdateLoginButtonText();
        }

        public override void ViewDisappearing()
        {
            UnsubscribeMessages();
        }

        /// <summary>
        /// True when the user's home page is some view other than this one. Setting it to true also
        /// publishes a refresh message (see the IsUsingAlternativeHomePage setter).
        /// </summary>
        private void SetupAlternativeHomePage()
        {
            _homePageNavigationService.SetupUserHomePage();
            var currentUserHomePage = _homePageNavigationService.CurrentUserHomePage;
            IsUsingAlternativeHomePage = currentUserHomePage.ViewType != typeof(HomeViewModel);
        }

        private void UpdateAvailableHomeScreenActions()
        {
            IsDemoModeEnabled = AppGlobals.EnableDemoMode;
            IsUserLoggedIn = AuthenticationHelper.LoggedInUser.IsLoggedIn;
            // Shown only when the user is logged in and also has properties.
            ShowMyProperties = AuthenticationHelper.LoggedInUser.IsLoggedIn && AuthenticationHelper.LoggedInUser.HasProperties;
        }

        private void UpdateLoginButtonText()
        {
            LoginButtonText = IsOnline ? "Log in/Sign up" : "Go online to log in";
        }

        /// <summary>
        /// Returns true without asking when connected. Otherwise it returns the user's answer to
        /// the confirm dialog.
        /// </summary>
        protected async Task<bool> ConfirmContinueIfOffline()
        {
            var shouldContinue = true;

            if (!_connectivityService.IsInternetConnected())
            {
                shouldContinue = await _messageDialog.ConfirmAsync("You appear to not be connected to the Internet are you sure you wish to attempt to login?",
                    "Internet Connection");
            }

            return shouldContinue;
        }

        /// <summary>
        /// A cached login is tried first, so the login page opens only if that leaves the user
        /// logged out. IsUserLoggedIn is read again after navigating rather than using else, so a
        /// login that has updated the flag by then still leads on to the home page.
        /// </summary>
        private async Task NavigateToLogin()
        {
            var shouldContinue = await ConfirmContinueIfOffline();

            if (shouldContinue)
            {
                _eventTrackerService.TrackEvent("Home_TapLogInSignUp");
                await AttemptLogin();

                if (!IsUserLoggedIn)
                {
                    await _navigationService.Navigate("pba://login");
                }

                if (IsUserLoggedIn)
                {
                    await NavigateToHomePage();
                }
            }
        }

        private void SubscribeToMessages()
        {
            // Each handler re-reads the global login and demo state instead of using the message
            // payload.
            _appMessagingCenter.SubscribeToUserLoggedInMessage(this, loggedInMessage =>
            {
                HandleLoginChange();
            });

            _appMessagingCenter.SubscribeToUserLoggedOutMessage(this, LoggedOutMesage =>
            {
                HandleLoginChange();
            });

            _appMessagingCenter.SubscribeToDemoModeRefreshMessage(this, (message) =>
            {
                UpdateAvailableHomeScreenActions();
            });
        }

        private void UnsubscribeMessages()
        {
            // Removes every subscription this instance made, pairing with SubscribeToMessages in
            // ViewAppearing.
            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }

        public bool WillAutoNavigateAway { get; set; }


        public string LoginButtonText
        {
            get => _loginButtonText;
            set => RaiseAndUpdate(ref _loginButtonText, value);
        }
        public bool IsUserLoggedIn
        {
            get => _isUserLoggedIn;
            set => RaiseAndUpdate(ref _isUserLoggedIn, value);
        }

        public bool IsGlobalSearchFeatureEnabled
        {
            get => _isGlobalSearchFeatureEnabled;
            set => RaiseAndUpdate(ref _isGlobalSearchFeatureEnabled, value);
        }

        public bool IsDemoModeEnabled
        {
            get => _isDemoModeEnabled;
            set => RaiseAndUpdate(ref _isDemoModeEnabled, value);
        }

        public bool ShowMyProperties
        {
            get => _showMyProperties;
            set => RaiseAndUpdate(ref _showMyProperties, value);
        }

        public string ListingPrice
        {
            get => _listingPrice;
            set => RaiseAndUpdate(ref _listingPrice, value);
        }

        public string AdvertImageUrl
        {
            get => _advertImageUrl;
            set => RaiseAndUpdate(ref _advertImageUrl, value);
        }

        /// <summary>
        /// The setter publishes the refresh message each time true is assigned, even when the value
        /// is already true, and does so before the property change is raised.
        /// </summary>
        public bool IsUsingAlternativeHomePage
        {
            get => _isUsingAlternativeHomePage;
            set
            {
                if (value)
                {
                    _appMessagingCenter.PublishRefreshHomePageMessage(this, _homePageNavigationService.CurrentUserHomePage);
                }

                RaiseAndUpdate(ref _isUsingAlternativeHomePage, value);
            }
        }
    }
}
