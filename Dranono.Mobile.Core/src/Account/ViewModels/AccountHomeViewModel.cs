/*
 * Backs the logged-in account page: it fetches the customer profile on Initialize and maps it into
 * bindable display properties, and it exposes commands that open other pages or log the user out.
 * Returning from the edit-details, privacy or deletion pages sets a flag, so every later
 * ViewAppearing reloads the profile. A loading dialog is shown for each load and hidden in a
 * finally block whether the fetch succeeds or throws. Load failures are logged and tracked, not
 * rethrown. Four of the navigation commands can run only while IsOnline is true.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Shared.Common.Extensions;

namespace Dranono.Mobile.Core.Account.ViewModels
{
    [LoginRequired]
    public class AccountHomeViewModel : NativeBaseViewModel
    {
        private readonly IProfileService _profileService;
        private readonly IUserService _userService;
        /// <summary>
        /// Starts false and is set to true only by the edit-details, privacy and deletion
        /// navigations; nothing shown resets it.
        /// </summary>
        private bool _shouldReloadMyAccountOnAppearing;
        private bool _showPrivacySettings;
        private string _userName;
        private string _userInitials;
        private string _userEmail;
        private string _userFullName;
        private DateTime? _dateOfBirth;
        private string _dateOfBirthFormatted;
        private string _primaryContactNumber;
        private string _userAddress;
        public AccountHomeViewModel(IProfileService profileService, IUserService userService)
        {
            _profileService = profileService;
            _userService = userService;
            // Set here and nowhere else in this class.
            ShowPrivacySettings = true;
            PageTitle = "My account";
        }

        public override async Task Initialize()
        {
            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                _messageDialog.ShowLoadingDialog("Loading your profile...", MessageDialogMaskType.Black);
                var response = await _profileService.GetCustomerProfile();
                // A non-success status or a null body shows an alert and leaves the properties
                // from any earlier load unchanged.
                if (response.IsSuccessStatusCode && response?.Content != null)
                {
                    var customerProfileResponse = response.Content;

                    MapCustomerProfileToProperties(customerProfileResponse);
                }
                else
                {
                    await _messageDialog.AlertAsync("Unable to load your account");
                }
            }
            catch (Exception e)
            {
                // Exceptions stop here, so Initialize and the background reload both complete
                // normally after a failure.
                _logger.Log(MvxLogLevel.Error, () => "My account data load try failed", e);
                var properties = new Dictionary<string, string>
                {
                    {"TimeStamp", DateTime.Now.ToString()},
                    {"Message", e.Message}
                };
                // The tracked record carries the local time and the exception message alongside
                // the exception itself.
                _eventTrackerService.TrackException(e, EventAreaTypes.Auth, "AccountHomePage.Initialize", e.Message, properties);
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        public override void ViewAppearing()
        {
            // The reload runs on a thread-pool task that is not awaited, so ViewAppearing returns
            // before the profile arrives.
            if (_shouldReloadMyAccountOnAppearing)
                Task.Run(async () => await LoadData());
        }

        /// <summary>
        /// Each getter builds a new command. Its canExecute reads IsOnline when it is queried.
        /// </summary>
        [WatchConnectionAttribute]
        public IMvxAsyncCommand EditPersonalDetailsCommand => new MvxAsyncCommand(NavigateToEditPersonalDetails, () => IsOnline);
        [WatchConnectionAttribute]
        public IMvxAsyncCommand PrivacySettingsCommand => new MvxAsyncCommand(NavigateToPrivacySettings, () => IsOnline);
        [WatchConnectionAttribute]
        public IMvxAsyncCommand RequestAccountDeletionCommand => new MvxAsyncCommand(NavigateToDeleteAccount, () => IsOnline);
        [WatchConnectionAttribute]
        public IMvxAsyncCommand ChangePasswordCommand => new MvxAsyncCommand(NavigateToChangePassword, () => IsOnline);
        /// <summary>
        /// This command and the privacy-policy command have no canExecute predicate, unlike the
        /// four commands above.
        /// </summary>
        [WatchConnectionAttribute]
        public IMvxAsyncCommand ShowTermsOfUseCommand => new MvxAsyncCommand(ShowTermsOfUse);
        [WatchConnectionAttribute]
        public IMvxAsyncCommand ShowPrivacyPolicyCommand => new MvxAsyncCommand(ShowPrivacyPolicy);
        /// <summary>
        /// The page's "Log out" (AppResources.AccountHome_LogoutButton): the logged-out home page follows.
        /// </summary>
        [WatchConnectionAttribute]
        public IMvxAsyncCommand LogoutCommand => new MvxAsyncCommand(Logout);


        /// <summary>
        /// Builds each display string from the profile. Initials use null-coalesced names. UserName
        /// joins the raw names, and C# turns a null operand into an empty string, so a missing
        /// forename gives " Surname". The address always reads NameNumber Street, Postcode, Town,
        /// with the postcode before the town.
        /// </summary>
        private void MapCustomerProfileToProperties(CustomerProfileResponseModel cpm)
        {
            var forename = cpm.UserDetails.Forename ?? "";
            var surname = cpm.UserDetails.Surname ?? "";
            UserInitials = (forename + " " + surname).GetInitials();
            UserName = cpm.UserDetails.Forename + " " + cpm.UserDetails.Surname;
            UserEmail = cpm.UserDetails.Email ?? "";
            DateOfBirth = cpm.UserDetails.DateOfBirth;
            UserAddress = cpm.HomeAddress.NameNumber + " " +
                          cpm.HomeAddress.Street + ", " +
                          cpm.HomeAddress.Postcode + ", " +
                          cpm.HomeAddress.Town;

            // The title counts as present when it is not null. Title "Dr", forename "Ann" and
            // surname "Lee" give "Dr. Ann Lee", and adding middlename "May" gives "Dr. Ann May
            // Lee".
            if (string.IsNullOrWhiteSpace(cpm.UserDetails.Middlename))
            {
                UserFullName = cpm.UserDetails.Title != null
                    ? cpm.UserDetails.Title + ". " + cpm.UserDetails.Forename + " " + cpm.UserDetails.Surname
                    : cpm.UserDetails.Forename + " " + cpm.UserDetails.Surname;
            }
            else
            {
                UserFullName = cpm.UserDetails.Title != null
                    ? cpm.UserDetails.Title + ". " + cpm.UserDetails.Forename + " " + cpm.UserDetails.Middlename +
                      " " + cpm.UserDetails.Surname
                    : cpm.UserDetails.Forename + " " + cpm.UserDetails.Middlename + " " + cpm.UserDetails.Surname;
            }

            // The primary contact type chooses which stored phone is formatted. Any value other
            // than "Mobile", "Home" or "Other" matches no case and keeps the previous number.
            switch (cpm.UserDetails.PrimaryContactNumber)
            {
                case "Mobile":
                    PrimaryContactNumber = cpm.UserDetails.PhoneMobile.ToFormattedUkPhoneNumber();
                    break;
                case "Home":
                    PrimaryContactNumber = cpm.UserDetails.PhoneHome.ToFormattedUkPhoneNumber();
                    break;
                case "Other":
                    PrimaryContactNumber = cpm.UserDetails.PhoneOther.ToFormattedUkPhoneNumber();
                    break;
            }
        }

        private async Task NavigateToEditPersonalDetails()
        {
            _eventTrackerService.TrackEvent("MyAccount_BeginEditPersonalDetails");
            await _navigationService.Navigate<EditPersonalDetailsViewModel>();
            // The flag is set only after the awaited navigation completes, so the next
            // ViewAppearing reloads any edited details.
            _shouldReloadMyAccountOnAppearing = true;
        }

        private async Task NavigateToPrivacySettings()
        {
            await _navigationService.Navigate<AccountPrivacyViewModel>();
            _shouldReloadMyAccountOnAppearing = true;
        }

        private async Task NavigateToDeleteAccount()
        {
            await _navigationService.Navigate<RequestAccountDeletionViewModel>();
            _shouldReloadMyAccountOnAppearing = true;
            // The deletion-started event is tracked after the navigation call returns, not before
            // it.
            _eventTrackerService.TrackEvent("AccountStartedDeletionProcess");
        }

        private async Task NavigateToChangePassword()
        {
            // Password change happens on the website's account page inside the shared web view.
            // This method does not set the reload flag.
            var param = new Dictionary<string, object>
            {
                {"PageTitle", "Change password"},
                {"Url", _urlProvider.WebsiteAccountHome}
            };
            await _navigationService.Navigate<NativeWebViewModel>(param);
            _eventTrackerService.TrackEvent("MyAccount_StartedPasswordChange");
        }

        /// <summary>
        /// Demo mode is left through its own switch, which logs the demo user out.
        /// </summary>
        private async Task Logout()
        {
            if (Shared.AppGlobals.EnableDemoMode)
                Common.Helpers.DemoModeHelper.ToggleDemoMode(this, false);
            else
                await _userService.Logout();
            // Both logout branches end on the home page.
            await _navigationService.NavigateToHome();
        }

        private async Task ShowTermsOfUse()
        {
            var param = new Dictionary<string, object>
            {
                {"PageTitle", "Terms of use"},
                {"Url", _urlProvider.WebsiteTerms}
            };
            await _navigationService.Navigate<NativeWebViewModel>(param);
            _eventTrackerService.TrackEvent("MyAccount_ClickedTermsOfUse");
        }

        private async Task ShowPrivacyPolicy()
        {
            var param = new Dictionary<string, object>
            {
                {"PageTitle", "Privacy policy"},
                {"Url", _urlProvider.WebsitePrivacyPolicy}
            };
            await _navigationService.Navigate<NativeWebViewModel>(param);
            _eventTrackerService.TrackEvent("MyAccount_ClickedPrivacyPolicy");
        }

        public bool ShowPrivacySettings
        {
            get => _showPrivacySettings;
            set => RaiseAndUpdate(ref _showPrivacySettings, value);
        }

        public string UserName
        {
            get => _userName;
            set => RaiseAndUpdate(ref _userName, value);
        }

        public string UserInitials
        {
            get => _userInitials;
            set => RaiseAndUpdate(ref _userInitials, value);
        }

        public string UserEmail
        {
            get => _userEmail;
            set => RaiseAndUpdate(ref _userEmail, value);
        }

        public string UserFullName
        {
            get => _userFullName;
            set => RaiseAndUpdate(ref _userFullName, value);
        }

        public DateTime? DateOfBirth
        {
            get => _dateOfBirth;
            set
            {
                RaiseAndUpdate(ref _dateOfBirth, value);
                // The date is formatted with the app's day-month-year display format, and a null
                // date gives an empty string.
                DateOfBirthFormatted = DateOfBirth?.ToString(DateTimeFormat.DisplayDayMonthYear.ToStringFormat()) ?? string.Empty;
                if (DateOfBirth == null) DateOfBirthFormatted = "";
            }
        }

        public string DateOfBirthFormatted
        {
            get => _dateOfBirthFormatted;
            set => RaiseAndUpdate(ref _dateOfBirthFormatted, value);
        }


        public string PrimaryContactNumber
        {
            get => _primaryContactNumber;
            set => RaiseAndUpdate(ref _primaryContactNumber, value);
        }

        public string UserAddress
        {
            get => _userAddress;
            set => RaiseAndUpdate(ref _userAddress, value);
        }
    }
}
