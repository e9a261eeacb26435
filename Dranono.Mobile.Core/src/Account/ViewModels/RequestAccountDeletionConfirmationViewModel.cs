/*
 * Backs the screen shown after an account deletion request, whose only action logs the user out
 * and returns home. A user who is already logged out gets an alert instead. Any exception during
 * logout or navigation is tracked and reported with an error alert.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Authentication.Helpers;

namespace Dranono.Mobile.Core.Account.ViewModels
{
    public class RequestAccountDeletionConfirmationViewModel : NativeBaseViewModel
    {
        public IMvxAsyncCommand LogoutCommand => new MvxAsyncCommand(Logout);
        private readonly IUserService _userService;
        
        public RequestAccountDeletionConfirmationViewModel(IUserService userService)
        {
            _userService = userService;
            
            PageTitle = "Thank you";
        }

        private async Task Logout()
        {
            if (!AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                await _messageDialog.AlertAsync("You're not logged in right now.", null, "OK");
                return;
            }

            try
            {
                // The bool that Logout returns is not checked; navigation home follows whenever
                // the call completes without throwing.
                await _userService.Logout();
                await _navigationService.NavigateToHome();
            }
            catch (Exception e)
            {
                // The label names the class and method, so the tracked exception points back to
                // this handler.
                TrackHandlerException(e, "RequestAccountDeletionConfirmationViewModel - Logout");
                await _messageDialog.ErrorAlertAsync("Could not log you out, close the app and try again");
            }
        }
    }
}
