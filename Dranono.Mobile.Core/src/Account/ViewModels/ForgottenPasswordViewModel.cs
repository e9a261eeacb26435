/*
 * Backs the reset-password screen: it checks the typed email, allows submission only for a
 * non-empty valid address, then asks the profile service to send a reset link and moves to the
 * confirmation screen. The StringEntryValidation entry is given ValidateEmailAddress and
 * SetEmailValid as callbacks, and these keep EmailErrorText, IsEmailValid and
 * IsSubmitButtonEnabled in step. The submit command sends EmailEntry.EntryValue while a loading
 * dialog is shown.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Controls.EntryValidations;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Services;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Account.ViewModels
{
    public class ForgottenPasswordViewModel : NativeBaseViewModel
    {
        private readonly IProfileService _profileService;
        /// <summary>
        /// Copied into ForgottenPasswordParagraph by the constructor.
        /// </summary>
        private const string ForgottenPasswordParagraphString = "Please enter the email address you registered with below and we’ll send you a link to reset your password.";

        public IMvxCommand SubmitNewPasswordRequestCommand => new MvxAsyncCommand(NavigateToConfirmation);
        public StringEntryValidation EmailEntry { get; set; }

        private string _emailErrorText;
        public string EmailErrorText
        {
            get => _emailErrorText;
            set => RaiseAndUpdate(ref _emailErrorText, value);
        }

        private bool _isEmailValid;
        public bool IsEmailValid
        {
            get => _isEmailValid;
            set => RaiseAndUpdate(ref _isEmailValid, value);
        }

        private string _forgottenPasswordParagraph;

        public string ForgottenPasswordParagraph
        {
            get => _forgottenPasswordParagraph;
            set => RaiseAndUpdate(ref _forgottenPasswordParagraph, value);
        }

        private bool _isSubmitButtonEnabled;
        public bool IsSubmitButtonEnabled
        {
            get => _isSubmitButtonEnabled;
            set => RaiseAndUpdate(ref _isSubmitButtonEnabled, value);
        }

        public ForgottenPasswordViewModel(IProfileService profileService)
        {
            _profileService = profileService;

            ForgottenPasswordParagraph = ForgottenPasswordParagraphString;

            PageTitle = "Reset password";

            // ValidationMethod decides whether a typed value is acceptable, and ValidationUpdate
            // refreshes IsEmailValid and the submit button afterwards.
            EmailEntry = new StringEntryValidation(true, "", "", "", "", true)
            {
                ValidationMethod = ValidateEmailAddress,
                ValidationUpdate = SetEmailValid
            };
        }


        /// <summary>
        /// Null or empty input passes here, so a blank field shows no error text; SetEmailValid
        /// still keeps the button off for blank input. Only a non-empty address that fails the
        /// helper check sets EmailErrorText.
        /// </summary>
        public bool ValidateEmailAddress(string email)
        {
            if (string.IsNullOrEmpty(email) || FormValidationHelper.ValidateEmailAddress(email)) return true;

            EmailErrorText = "Please enter a valid email address";
            return false;
        }

        /// <summary>
        /// Example: a non-empty value that the entry marks valid enables submit, while "" makes
        /// IsEmailValid false even though ValidateEmailAddress accepted it.
        /// </summary>
        private void SetEmailValid()
        {
            IsEmailValid = !string.IsNullOrEmpty(EmailEntry.EntryValue) && EmailEntry.IsEntryValid;

            if (IsEmailValid)
            {
                IsSubmitButtonEnabled = true;
            }
            else
            {
                IsSubmitButtonEnabled = false;
            }
        }

        private async Task NavigateToConfirmation()
        {
            // The finally block hides this dialog on every exit, including the early return on a
            // failed status and any exception from the service or navigation.
            _messageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Black);
            try
            {
                var requestModel = new PasswordResetRequestModel
                {
                    Email = EmailEntry.EntryValue
                };

                var response = await _profileService.SendPasswordReset(AccountServiceOptionsHelper.UserTaskJson, requestModel);

                // Any non-success status shows one generic message and stays on this screen;
                // exceptions are not caught here, so they leave the method after the dialog is
                // hidden.
                if (!response.IsSuccessStatusCode)
                {
                    ErrorHandler.ShowError("An unexpected error has occurred, please try again.");

                    return;
                }

                // Reached only after a success status.
                await _navigationService.NavigateWithClearStack<ForgottenPasswordConfirmationViewModel>();
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }
    }
}
