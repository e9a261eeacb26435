/*
 * A view model for an About screen. It exposes rate-limited commands for leaving feedback, opening
 * the website, showing the privacy policy and a hidden developer-mode entry, and it provides a
 * version label. The developer-mode entry depends on two flags shared by the unlock command, the
 * navigate command and ViewAppearing. Unlock has to run before navigate. A navigate attempt made
 * without an unlock blocks developer mode until the view appears again. Every command is built
 * through RateLimitCommandWrapper.Create.
 */
using Dranono.Mobile.Core.AppFeedback.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Developer.ViewModels;
using static Dranono.Mobile.Core.Common.Utils.Urls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Shared.Common.Infrastructure;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
    public class AboutViewModel : NativeBaseViewModel
    {
        public Command NavigateToFeedbackCommand { get; set; }
        public Command NavigateToWebsiteCommand { get; set; }
        public Command NavigateToPrivacyPolicyCommand { get; set; }
        public Command NavigateToDeveloperModeCommand { get; set; }
        public Command UnlockDeveloperModeCommand { get; set; }

        private readonly IVersionService _versionService;
        private readonly IEnvironmentConfigProvider _environmentConfigProvider;

        /// <summary>
        /// Set to true only by UnlockDeveloperModeCommand, and cleared each time the view appears.
        /// </summary>
        private bool _developerModeUnlocked;
        /// <summary>
        /// Set by a navigate attempt made while not unlocked; once set, a later unlock no longer
        /// opens developer mode.
        /// </summary>
        private bool _developerModeBlocked;

        public AboutViewModel(IVersionService versionService,IEnvironmentConfigProvider environmentConfigProvider)
        {
            _versionService = versionService;
            _environmentConfigProvider = environmentConfigProvider;

            NavigateToDeveloperModeCommand = RateLimitCommandWrapper.Create(NavigateToDeveloperMode);

            // Unlocking only flips the flag; nothing navigates until
            // NavigateToDeveloperModeCommand runs.
            UnlockDeveloperModeCommand = RateLimitCommandWrapper.Create(() => _developerModeUnlocked = true);
            NavigateToFeedbackCommand = RateLimitCommandWrapper.Create(async() => await NavigateToFeedback());
            NavigateToWebsiteCommand = RateLimitCommandWrapper.Create(NavigateToWebsite);
            NavigateToPrivacyPolicyCommand = RateLimitCommandWrapper.Create(async () => await NavigateToPrivacyPolicy());
        }

        public override void ViewAppearing()
        {
            // Both flags reset on every appearance, so each visit starts with developer mode
            // locked but not blocked.
            _developerModeUnlocked = false;
            _developerModeBlocked = false;
        }

        /// <summary>
        /// Unlock followed by navigate opens DevLoginViewModel. Navigate followed by unlock
        /// followed by navigate does not, because the first navigate set the blocked flag.
        /// </summary>
        private void NavigateToDeveloperMode()
        {
            if (_developerModeUnlocked && !_developerModeBlocked)
            {
                _navigationService.Navigate<DevLoginViewModel>();
                return;
            }

            _developerModeBlocked = true;
        }

        private async Task NavigateToFeedback()
        {
            _eventTrackerService.TrackEvent("About_LeaveAppFeedback");
            // Only "Happy" and "Unhappy" lead anywhere; Cancel or any other response matches no
            // case and returns without navigating.
            var response = await _messageDialog.DisplayActionSheet("What do you feel about the Dranono app?", "Cancel", null, new []{"Happy", "Unhappy"});

            switch (response)
            {
                case "Happy":
                    await _navigationService.Navigate<AppFeedbackHappyViewModel>();
                    break;
                case "Unhappy":
                    await _navigationService.Navigate<AppFeedbackUnhappyViewModel>();
                    break;
            }
        }

        private void NavigateToWebsite()
        {
            _eventTrackerService.TrackEvent("About_VisitWebsite");
            Device.OpenUri(new Uri(Website.BaseUrl));
        }

        private async Task NavigateToPrivacyPolicy()
        {
            // The loading dialog stays up while the web view page is navigated to, and is hidden
            // only after that navigation completes.
            _messageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Full);
            _eventTrackerService.TrackEvent("About_ViewPrivacyPolicy");

            // NativeWebViewModel receives the page title and the address to load through these
            // keys.
            var parameters = new Dictionary<string, object>
            {
                {"PageTitle", "Privacy policy"},
                {"Url", Website.PrivacyPolicy}
            };

            await _navigationService.Navigate<NativeWebViewModel>(parameters);

            _messageDialog.HideLoadingDialog();
        }

        /// <summary>
        /// Returns the plain version string, or "&lt;version&gt; [OVERRIDE-&lt;friendly environment
        /// name&gt;]" when an environment override is set, so an overridden build shows it on this
        /// screen.
        /// </summary>
        public string Version
        {
            get
            {
                var version = _versionService.GetVersionString();

                if (_environmentConfigProvider.IsEnvironmentOverrideSet())
                {
                    return $"{version} [OVERRIDE-{PbEnvironmentHelper.ToFriendly(_environmentConfigProvider.Config.Environment)}]";
                }

                return version;
            }
        }
    }
}
