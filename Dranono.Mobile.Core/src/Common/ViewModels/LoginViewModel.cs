/*
 * Drives the login form. Initialize pre-fills the username from secure storage, and the login
 * command signs the user in and decides where to go next. Login shows a loading dialog, strips
 * whitespace and short-cuts demo credentials. It then requests a token through the controller,
 * fetches the user profile and turns away agent and buying-agent accounts. For accepted users it
 * stores the username, prepares home page data, publishes login messages and navigates.
 * NextNavigationUrl and PassThroughData are set by the caller and control where a successful login
 * goes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Authentication.Models.Domain;
using Dranono.Mobile.Services.Common.Authentication.Models.Request;
using Dranono.Mobile.Services.Common.Authentication.Models.Extensions;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Storage.Secure;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Services.Common.Authentication.Services;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class LoginViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Shown instead of the server message when the login result is unrecognised.
        /// </summary>
        private const string InvalidCredentialsMessage = "Username or password is invalid";
        private readonly ILoginService _loginService;
        private readonly ILoginServiceController _loginServiceController;
        private readonly ISecureStorageService _secureStorageService;
        private readonly IHomePageNavigationService _homePageNavigationService;

        [WatchConnection]
        public IMvxCommand LoginCommand => new MvxAsyncCommand(Login);

        [WatchConnection]
        public ICommand ForgotPasswordCommand => new MvxAsyncCommand(ForgotPassword);

        [WatchConnection]
        public ICommand CancelCommand => new MvxAsyncCommand(CancelLogin);

        [WatchConnection]
        public ICommand NavigateToRegisterCommand => new MvxAsyncCommand(NavigateToRegister);

        /// <summary>
        /// Matches any run of whitespace, used to strip all of it from the username; for example "
        /// ab c " becomes "abc".
        /// </summary>
        private static readonly Regex RemoveWhiteSpacesRegex = new Regex(@"\s+");

        /// <summary>
        /// When set, a successful login navigates here instead of closing. Rejected agent accounts
        /// also receive it as ReturnDestination.
        /// </summary>
        public string NextNavigationUrl { get; set; }

        /// <summary>
        /// Forwarded with NextNavigationUrl after login and to the registration route.
        /// </summary>
        public IDictionary<string, object> PassThroughData { get; set; }

        public bool SuppressRegister { get; set; }

        public bool ShowCloseButton { get; set; }

        private string _username;
        public string Username
        {
            get => _username;
            set => RaiseAndUpdate(ref _username, value);
        }

        private string _password;
        public string Password
        {
            get => _password;
            set => RaiseAndUpdate(ref _password, value);
        }


        public LoginViewModel(ILoginService loginService, ILoginServiceController loginServiceController,
            ISecureStorageService secureStorageService, IHomePageNavigationService homePageNavigationService)
        {
            _loginService = loginService;
            _loginServiceController = loginServiceController;
            _secureStorageService = secureStorageService;
            _homePageNavigationService = homePageNavigationService;
            PageTitle = AppResources.LoginPageTitle;
        }

        /// <summary>
        /// Reads the same "Username_en-GB" key that Login writes. KeyNotFoundException only means
        /// nothing is stored yet and is ignored. Other errors are tracked but do not block the
        /// screen.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            try
            {
                Username = await _secureStorageService.FetchString("Username_en-GB");
            }
            catch (KeyNotFoundException)
            {
            }
            catch (Exception ex)
            {
                ErrorHandler.TrackError(ex, TrackedErrorTypes.UnexpectedError);
            }
        }

        private async Task Login()
        {
            // Shown before the try so the finally block hides it on every exit, including the
            // early returns.
            _messageDialog.ShowLoadingDialog("Logging in...", MessageDialogMaskType.Black);
            try
            {                
                // A null username becomes empty. The stripped value is written back to the bound
                // property, so the field shows the cleaned text.
                Username = RemoveWhiteSpacesRegex.Replace(Username ?? string.Empty, string.Empty);

                // Demo credentials are checked before any network call. The view closes and demo
                // mode is switched on with no server login.
                if (DemoModeHelper.IsDemoCredentials(Username, Password))
                {
                    await _navigationService.Close(this);
                    DemoModeHelper.ToggleDemoMode(this, true);
                    return;
                }

                var loginRequest = new LoginRequest(Username, Password);
                LoginResultModel loginResult = await _loginServiceController.Login(loginRequest, HttpRequestTaskType.Token);

                // A null result gets the generic error, while an unsuccessful result shows its own
                // reason.
                if (loginResult == null)
                {
                    ErrorHandler.ShowError("An unexpected error has occurred, please try again.");
                    return;
                }
                if (!loginResult.Success)
                {
                    ShowLoginFailureReason(loginResult);
                    return;
                }

                // The profile is fetched only after the token login has succeeded.
                var apiResponse = await _loginService.GetLoggedInUser(LoginServiceOptionsHelper.UserTaskJson(HttpClientType.PortalApi));
                // A missing body or a failed status is handled as a service exception when
                // FailedException yields one, and with the generic error otherwise.
                if (apiResponse?.Content == null || !apiResponse.IsSuccessStatusCode)
                {
                    var ex = apiResponse.FailedException();
                    if (ex != null)
                    {
                        ErrorHandler.HandleServiceException(ex);
                        return;
                    }

                    ErrorHandler.ShowError("An unexpected error has occurred, please try again.");
                    return;
                }

                var loggedInUserModel = apiResponse.Content.MapToLoggedUserModel();
                // The email on the user model is taken from the login request.
                loggedInUserModel.Email = loginRequest.Email;

                // The agent check comes first, so an account that is both kind gets the agent
                // message. These accounts return before the username is stored or UserLoggedIn is
                // called.
                if (loggedInUserModel.IsAgent || loggedInUserModel.IsBuyerAgent)
                {
                    var messageTitle = string.Empty;
                    var message = string.Empty;

                    if (loggedInUserModel.IsAgent)
                    {
                        messageTitle = "LPEs Unsupported";
                        message = "We're sorry but the Hearthway application doesn't currently support Local Property Expert's functionality.";
                    }
                    else if (loggedInUserModel.IsBuyerAgent)
                    {
                        messageTitle = "Buying Agents Unsupported";
                        message = "We're sorry but the Hearthway application doesn't currently support Buying Agent's functionality.";
                    }

                    var parameters = new Dictionary<string, object>
                    {
                        {"MessageTitle", messageTitle},
                        {"Message", message},
                        {"ShowMessage", true},
                        {"ReturnDestination", NextNavigationUrl}
                    };
                    await _navigationService.Navigate<MessageReturnViewModel>(parameters);
                    return;
                }

                // The username is saved only after a successful login by a supported account type.
                if (!string.IsNullOrEmpty(Username))
                {
                    await _secureStorageService.StoreString("Username_en-GB", Username);
                }

                _logger.Debug("Sending Message From LoginViewModel - Login: UserLoggedIn");

                // Startup data and valuation availability are set on the model before UserLoggedIn
                // and SetupUserHomePage. The published messages then carry the finished model and
                // the home page chosen by the setup.
                await ViewModelHelpers.SetHomePageStartupData(loggedInUserModel);
                loggedInUserModel.UpcomingValuationsAvailable = await ViewModelHelpers.AreUpcomingValuationsAvailable();
                AuthenticationHelper.UserLoggedIn(loggedInUserModel);
                _homePageNavigationService.SetupUserHomePage();

                _eventTrackerService.TrackEvent("LoginTappedSuccess");

                _appMessagingCenter.PublishUserLoggedInMessage(this, loggedInUserModel);
                _appMessagingCenter.PublishRefreshHomePageMessage(this, _homePageNavigationService.CurrentUserHomePage);

                // Order of exits: an explicit URL wins. Otherwise Android closes this view and
                // then navigates home, and other platforms only close this view.
                if (NextNavigationUrl != null)
                {
                    await _navigationService.NavigateFromDialog(NextNavigationUrl, this, PassThroughData);
                    return;
                }
                if (_deviceService.IsAndroid())
                {
                    await _navigationService.Close(this);
                    await _homePageNavigationService.NavigateToHome();
                    return;
                }
                await _navigationService.Close(this);
            }
            catch (Exception ex)
            {
                // Any exception ends here.
                ErrorHandler.HandleUnexpectedError(ex);
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Any exception while choosing or showing the alert falls back to a generic alert, so a
        /// failure reason is always shown.
        /// </summary>
        private void ShowLoginFailureReason(LoginResultModel result)
        {
            try
            {
                if(result.IsUnrecognised)
                {
                    _messageDialog.Alert(InvalidCredentialsMessage);
                }
                else
                {
                    _messageDialog.Alert(result.Message);
                }
            }
            catch (Exception)
            {
                _messageDialog.Alert("An unexpected error has occurred, please try again.");
            }
        }

        private async Task CancelLogin()
        {
            await _navigationService.Close(this);
        }

        /// <summary>
        /// Records the tap and then opens the forgotten-password route from this dialog.
        /// </summary>
        private async Task ForgotPassword()
        {
            _eventTrackerService.TrackEvent("Login_TapForgottenPassword");
            var uri = "pba://forgottenPassword";
            await _navigationService.NavigateFromDialog(uri, this);
        }

        /// <summary>
        /// PassThroughData is passed on so that registration receives the same data that was handed
        /// to login.
        /// </summary>
        private async Task NavigateToRegister()
        {
            _eventTrackerService.TrackEvent("Reg_Login_StartedRegistering");
            await _navigationService.NavigateFromDialog("pba://registration", this, PassThroughData);    
        }
    }
}
