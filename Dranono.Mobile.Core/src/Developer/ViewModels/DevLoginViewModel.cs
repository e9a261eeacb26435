/*
 * Gates the developer area behind a username and password. LoginCommand runs Login, which checks
 * the credentials through VerifyCredentials and sets ShowLoginIncorrect to the opposite of the
 * result. On success, Login navigates to DevMainViewModel and passes the entered credentials as
 * parameters. VerifyCredentials turns empty input and any exception from the auth service into a
 * false result, so a failed check never reaches the caller as an error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Services.Interfaces;

namespace Dranono.Mobile.Core.Developer.ViewModels
{
    public class DevLoginViewModel : NativeBaseViewModel
    {
        private readonly IDeveloperModeAuthService _developerModeAuthService;
        private string _username;
        private string _password;
        private bool _showLoginIncorrect;

        /// <summary>
        /// This property is expression-bodied, so each read of LoginCommand builds a new
        /// MvxAsyncCommand instance.
        /// </summary>
        public IMvxCommand LoginCommand => new MvxAsyncCommand(Login);

        public DevLoginViewModel(IDeveloperModeAuthService developerModeAuthService)
        {
            _developerModeAuthService = developerModeAuthService;
            PageTitle = "Employee Access";
        }

        private async Task Login()
        {
            var isValid = await VerifyCredentials();
            // The flag is set before any navigation, so a failed attempt shows the message and a
            // later successful attempt clears it.
            ShowLoginIncorrect = !isValid; //update error message
            // The dictionary is built on every attempt but is only handed on when the check
            // succeeds.
            var parameters = new Dictionary<string, object>(){
                    { "DevUsername", Username },
                    { "DevPassword", Password }
                };

            if (isValid)
            {
                await _navigationService.Navigate<DevMainViewModel>(parameters);
            }
        }

        public string Username
        {
            get => _username;
            set => RaiseAndUpdate(ref _username, value);
        }

        public string Password
        {
            get => _password;
            set => RaiseAndUpdate(ref _password, value);
        }
        
        private async Task<bool> VerifyCredentials()
        {
            var isValid = false;
            try
            {
                // A null or empty field fails locally, without calling the service.
                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
                {
                    return isValid;
                }

                isValid = await _developerModeAuthService.IsValidDeveloperPassword(Username, Password);
            }
            catch (Exception ex)
            {
                // The exception is logged and isValid stays false, so the login page just shows
                // the incorrect-login message.
                _logger.ErrorException("Login failed", ex);
            }

            return isValid;
        }

        public bool ShowLoginIncorrect
        {
            get => _showLoginIncorrect;
            set => RaiseAndUpdate(ref _showLoginIncorrect, value);
        }
    }
}
