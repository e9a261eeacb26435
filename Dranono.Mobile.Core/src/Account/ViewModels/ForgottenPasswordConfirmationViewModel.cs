/*
 * Backs the screen shown after a password reset is requested: it displays a fixed confirmation
 * paragraph and offers a command that returns to the home menu.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Account.ViewModels
{
    public class ForgottenPasswordConfirmationViewModel :  NativeBaseViewModel
    {
        private const string LocalConfirmationParagraph = "If your provided email address is valid, you’ll receive a password reset link - please check your email for this.";
        private string _confirmationParagraph;

        /// <summary>
        /// Built anew on each read and given no CanExecute condition, so it stays available while
        /// offline.
        /// </summary>
        public IMvxCommand NavigateToHomePageCommand => new MvxAsyncCommand(NavigateToHomePage);

        public ForgottenPasswordConfirmationViewModel()
        {
            ConfirmationParagraph = LocalConfirmationParagraph;
            PageTitle = "Reset password";   
        }

        private async Task NavigateToHomePage()
        {
            // Navigates home with MenuViewModel as the target view model.
            await _navigationService.NavigateToHome<MenuViewModel>();
        }

        public string ConfirmationParagraph
        {
            get => _confirmationParagraph;
            set => RaiseAndUpdate(ref _confirmationParagraph, value);
        }
    }
}
