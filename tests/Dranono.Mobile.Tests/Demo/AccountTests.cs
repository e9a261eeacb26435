using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode account: the side menu's account page, editing personal details, privacy settings.
    /// </summary>
    public class AccountTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public AccountTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void NewFirstName_Saved_ShowsOnTheAccountPage()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowAccountDetailsCommand", "run EditPersonalDetailsCommand",
                "set FornameEntry.EntryValue Jim", "run UpdateCommand");

            Assert.Contains("UserName: Sam Example", output);
            Assert.Contains("UserAddress: 12 Sample Street, AB1 2CD, Sampleton", output);
            Assert.Contains("EnableUpdateButton: True", output);
            Assert.Contains("[toast] Successfully updated!", output);
            var screen = App.LastScreen(output);
            Assert.StartsWith("== AccountHomeViewModel ==", screen);
            Assert.Contains("UserName: Jim Example", screen);
            Assert.Contains("UserFullName: Mr. Jim Example", screen);
            Assert.Contains("UserInitials: JE", screen);
        }

        [Theory]
        [InlineData("FornameEntry", "FirstNameErrorMessage: Please enter your first name")]
        [InlineData("SurnameEntry", "LastNameErrorMessage: Please enter your last name")]
        public void RequiredNameLeftEmpty_ShowsTheScreensMessage_AndSaveStaysOff(string entry, string message)
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowAccountDetailsCommand", "run EditPersonalDetailsCommand",
                $"set {entry}.EntryValue \"\"");

            var screen = App.LastScreen(output);
            Assert.Matches($@"{entry}: .*ValidationIcon=Exclamation, .*IsErrorVisible=True", screen);
            Assert.Contains(message, screen);
            Assert.Contains("EnableUpdateButton: False", screen);
        }

        [Fact]
        public void NameTypedBackToWhatItWas_SaveStaysOff()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowAccountDetailsCommand", "run EditPersonalDetailsCommand",
                "set FornameEntry.EntryValue Jim", "set FornameEntry.EntryValue Sam");

            var screen = App.LastScreen(output);
            Assert.Matches("MobilePhoneEntry: .*IsEntryValid=True", screen);
            Assert.Contains("EnableUpdateButton: False", screen);
        }

        [Fact]
        public void PrivacySettings_OpenFromTheAccountPage_AndSaveReturnsToIt()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowAccountDetailsCommand", "run PrivacySettingsCommand", "run SavePreferencesCommand");

            Assert.Contains("== AccountPrivacyViewModel ==", output);
            Assert.DoesNotContain("not supported in demo mode", output);
            Assert.StartsWith("== AccountHomeViewModel ==", App.LastScreen(output));
        }
    }
}
