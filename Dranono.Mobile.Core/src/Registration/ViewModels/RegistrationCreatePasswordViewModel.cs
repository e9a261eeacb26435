/*
 * Checks the password on every set against four rules: at least 8 characters, a digit, a lowercase
 * letter and an uppercase letter. Each result is exposed as a bindable flag, and PasswordIsValid
 * is all four combined. Continue does nothing until PasswordIsValid is true. It then stores the
 * password in the shared registration request and moves on to the add-address screen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using MvvmCross.Commands;

using Dranono.Mobile.Core.Registration.ViewModels.Base;

namespace Dranono.Mobile.Core.Registration.ViewModels
{
    using System.Linq;

    public class RegistrationCreatePasswordViewModel : BaseRegistrationViewModel
    {
        #region Constants

        /// <summary>
        /// Compared with string.Length, which counts UTF-16 code units, so a character outside the
        /// Basic Multilingual Plane counts as two.
        /// </summary>
        private const int MinPasswordLength = 8;

        #endregion

        #region Fields

        private string _password;
        private bool _passwordAtLeast8Chars;
        private bool _passwordContainsLowerCase;
        private bool _passwordContainsUpperCase;
        private bool _passwordContainsNumber;
        private bool _passwordIsValid;

        #endregion

        #region ICommands

        public IMvxAsyncCommand ContinueCommand => new MvxAsyncCommand(this.ContinueToAddAddress);

        #endregion

        public RegistrationCreatePasswordViewModel()
        {
            this.PageTitle = "Create password";
        }

        private async Task ContinueToAddAddress()
        {
            // An invalid password returns silently. The view is expected to show the rule flags
            // instead of an error.
            if (!this.PasswordIsValid)
            {
                return;
            }
            // RegistrationRequest.User must already exist, because the password is written into it
            // directly.
            this.RegistrationRequest.User.Password = this.Password;
            var parameters = new Dictionary<string, object>
            {
                {"RedirectDestination", this.RedirectDestination},
                {"RedirectData", this.RedirectData},
                {"RegistrationRequest", this.RegistrationRequest}
            };

            await this._navigationService.Navigate<RegistrationAddAddressViewModel>(parameters);
            this._eventTrackerService.TrackEvent("Reg_CreatePassword_GoToAddAddress");
        }

        private void ValidatePassword()
        {
            // A null or empty password clears all five flags, so no rule appears met before the
            // user types.
            if (string.IsNullOrEmpty(this.Password))
            {
                this.PasswordIsValid = false;
                this.PasswordAtLeast8Chars = false;
                this.PasswordContainsNumber = false;
                this.PasswordContainsLowerCase = false;
                this.PasswordContainsUpperCase = false;
                return;
            }

            this.PasswordAtLeast8Chars = this.Password.Length >= MinPasswordLength;

            // These checks use Unicode categories, so non-ASCII letters and digits also count. For
            // example, "Passw0rd" has length 8, the digit '0', lowercase 's' and uppercase 'P', so
            // it is valid. "password1" has no uppercase letter, so it is invalid.
            this.PasswordContainsNumber = this.Password.Any((x) => char.IsDigit(x));
            this.PasswordContainsLowerCase = this.Password.Any((x) => char.IsLower(x));
            this.PasswordContainsUpperCase = this.Password.Any((x) => char.IsUpper(x));
            this.PasswordIsValid = this.PasswordAtLeast8Chars && this.PasswordContainsNumber && this.PasswordContainsLowerCase && this.PasswordContainsUpperCase;
        }

        #region Bindings

        public string Password
        {
            get => this._password;
            set
            {
                // The field is stored before ValidatePassword runs, so the flags describe the new
                // value. Validation runs even when SetProperty finds the value unchanged.
                SetProperty(ref this._password, value);
                ValidatePassword();
            }
        }

        public bool PasswordAtLeast8Chars
        {
            get => this._passwordAtLeast8Chars;
            set => SetProperty(ref this._passwordAtLeast8Chars, value);
        }

        public bool PasswordContainsLowerCase
        {
            get => this._passwordContainsLowerCase;
            set => SetProperty(ref this._passwordContainsLowerCase, value);
        }

        public bool PasswordContainsUpperCase
        {
            get => this._passwordContainsUpperCase;
            set => SetProperty(ref this._passwordContainsUpperCase, value);
        }

        public bool PasswordContainsNumber
        {
            get => this._passwordContainsNumber;
            set => SetProperty(ref this._passwordContainsNumber, value);
        }

        public bool PasswordIsValid
        {
            get => this._passwordIsValid;
            set => SetProperty(ref this._passwordIsValid, value);
        }

        #endregion
    }
}
