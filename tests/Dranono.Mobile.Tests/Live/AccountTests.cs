using System;
using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode account: personal details, privacy, deletion request, change password, contact us
    /// and forgotten password, against the back-end stand-in. Each class has its own stand-in, so
    /// the changes made here stay in it.
    /// </summary>
    public class AccountTests : IClassFixture<BackendServer>
    {
        private static readonly string[] Account = { "menu", "run ShowAccountDetailsCommand" };

        private readonly BackendServer _backend;

        public AccountTests(BackendServer backend)
        {
            _backend = backend;
        }

        private static string[] AsBea(params string[] lines) =>
            LoginTests.Login("bea.buyer@example.com", "Buyer-Pass-1").Concat(Account).Concat(lines).ToArray();

        private static string[] AsPat(params string[] lines) =>
            LoginTests.Login("pat.portfolio@example.com", "Portfolio-Pass-1").Concat(Account).Concat(lines).ToArray();

        [Fact]
        public void PersonalDetails_ChangedNamePhoneAndFoundAddress_ShowOnTheAccountPage_AlsoAfterANewStart()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(AsBea("run EditPersonalDetailsCommand", "set FornameEntry.EntryValue Beatrice",
                "set MobilePhoneEntry.EntryValue 07700 900123", "set PostcodeEntry.EntryValue B91 1QT",
                "run NavigateToPostcodeSearchCommand", "run SelectSuggestionCommand Suggestions[2]", "run UpdateCommand"));
            var restarted = App.LastScreen(app.Run(Account));

            Assert.Contains("[toast] Successfully updated!", output);
            foreach (var screen in new[] { App.LastScreen(output), restarted })
                Shows(screen, "== AccountHomeViewModel ==", "UserFullName: Ms. Beatrice Buyer", "PrimaryContactNumber: 07700 900123",
                    "UserAddress: 8 Trial Close, B91 1QT, Solihull");
        }

        [Fact]
        public void PersonalDetails_AnInvalidMobileNumberOrPostcode_IsCrossedOut_AndSaveIsOff()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(AsPat("run EditPersonalDetailsCommand", "set MobilePhoneEntry.EntryValue 07700 900123",
                "set PostcodeEntry.EntryValue B91", "set PostcodeEntry.EntryValue B91 1QT", "set MobilePhoneEntry.EntryValue 0121 496 0005"));

            Assert.Contains("EnableUpdateButton: True", After(output, "set MobilePhoneEntry.EntryValue 07700 900123", -1));
            Shows(After(output, "set PostcodeEntry.EntryValue B91", -1),
                "PostcodeEntry: HasHadValue=True, IsRequired=True, ValidationIcon=Cross", "EnableUpdateButton: False");
            Shows(After(output, "set MobilePhoneEntry.EntryValue 0121 496 0005", -1),
                "MobilePhoneEntry: PhoneNumberEntryType=Mobile, IsRequired=True, ValidationIcon=Cross", "EnableUpdateButton: False");
        }

        [Fact]
        public void Privacy_ConsentAndAnalyticsChoice_Saved_AreShownWhenOpenedAgain()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(AsBea("run PrivacySettingsCommand", "set MarketingConsents[3].ConsentGiven True",
                "set SelectedDataTrackingType DataTrackingTypes[1]", "run SavePreferencesCommand", "run PrivacySettingsCommand"));

            Shows(output, "[3] ConsentKey=NEWS_SMS, DisplayText=SMS", "SelectedDataTrackingType: Basic");
            Assert.StartsWith("== AccountHomeViewModel ==", App.LastScreen(After(output, "run SavePreferencesCommand", -1)));
            Shows(App.LastScreen(output), "[3] ConsentKey=NEWS_SMS, ConsentGiven=True, DisplayText=SMS",
                "[4] ConsentKey=NEWS_POST, DisplayText=Post", "SelectedDataTrackingType: Off");
        }

        /// <summary>
        /// The stand-in keeps the request and leaves the account as it is.
        /// </summary>
        [Fact]
        public void RequestAccountDeletion_Sent_ThenLogOut_GoesToTheLoggedOutHome()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(AsBea("run RequestAccountDeletionCommand",
                "set SelectAccountDeletionReason.EntryValue SelectAccountDeletionReason.ItemsSource[5]",
                "set CancellationDetails Moving abroad", "run SendDeletionRequestCommand", "run LogoutCommand"));

            Assert.Contains("IsSendRequestEnabled: True", After(output, "set CancellationDetails Moving abroad", -1));
            Assert.Contains("PageTitle: Thank you", After(output, "run SendDeletionRequestCommand", -1));
            Shows(App.LastScreen(output), "== BuyersHomeViewModel ==", "IsUserLoggedIn: False");
        }

        [Fact]
        public void ChangePassword_OpensTheWebsitesAccountPage_InTheWebView()
        {
            using var app = new App(_backend.Url);

            var screen = App.LastScreen(app.Run(AsBea("run ChangePasswordCommand")));

            Shows(screen, "== NativeWebViewModel ==", "Url: https://www.homesales.example/account/home", "PageTitle: Change password");
        }

        [Fact]
        public void ContactUs_CallbackWithoutAFullNameAndNumber_IsRefused_ThenSent_WithTheThanks()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("menu", "run ShowContactDranonoCommand", "set NameEntry.EntryValue Cal", "run CallbackCommand",
                "set NameEntry.EntryValue Cal Caller", "set NumberEntry.EntryValue 0121 496 0199", "run CallbackCommand");

            var refused = output.Substring(0, output.IndexOf("$ set NameEntry.EntryValue Cal Caller", StringComparison.Ordinal));
            Shows(refused, "NameErrorText: Full name is required", "NumberEntry: PhoneNumberEntryType=DranonoProperty, IsRequired=True, ValidationIcon=Exclamation");
            Assert.DoesNotContain("[snackbar]", refused);
            Assert.Contains("[snackbar] Thank you. We'll be in touch soon.", After(output, "run CallbackCommand", -1));
        }

        [Fact]
        public void ContactUs_PhoneNumbersOpenTheDialler_FaqsOpenInTheWebView()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("menu", "run ShowContactDranonoCommand", "run SalesCallCommand", "run LettingsCallCommand", "run ShowFAQCommand");

            Assert.Contains("[opens] browser tel:", After(output, "run SalesCallCommand", -1));
            Assert.Contains("[opens] browser tel:", After(output, "run LettingsCallCommand", -1));
            Shows(App.LastScreen(output), "== NativeWebViewModel ==", "Url: https://www.homesales.example/faqs", "PageTitle: FAQs");
        }

        [Fact]
        public void ForgottenPassword_EmptyEmailKeepsSubmitOff_AKnownEmailGetsTheConfirmation()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("run NavigateToLoginCommand", "run ForgotPasswordCommand", "set EmailEntry.EntryValue sam",
                "set EmailEntry.EntryValue \"\"", "set EmailEntry.EntryValue sam.seller@example.com", "run SubmitNewPasswordRequestCommand");

            Shows(After(output, "set EmailEntry.EntryValue \"\"", -1), "EmailEntry: HasHadValue=True, IsRequired=True, ValidationIcon=Exclamation",
                "IsSubmitButtonEnabled: False");
            Shows(App.LastScreen(output), "== ForgottenPasswordConfirmationViewModel ==",
                "ConfirmationParagraph: If your provided email address is valid");
        }
    }
}
