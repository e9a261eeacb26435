using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode sign-up from the login screen: your details, password, address, confirmation; the
    /// stand-in keeps the new user while it runs.
    /// </summary>
    public class RegistrationTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public RegistrationTests(BackendServer backend)
        {
            _backend = backend;
        }

        private static string[] Details(string email) => new[]
        {
            "run NavigateToLoginCommand", "run NavigateToRegisterCommand", "set TitleEntry.EntryValue TitleEntry.ItemsSource[3]",
            "set FullNameEntry.EntryValue Rory Register", $"set EmailEntry.EntryValue {email}", "set ContactNumberEntry.EntryValue 07700 900456",
            "run ContinueCommand",
        };

        [Fact]
        public void Register_WithAFoundAddress_CreatesAUserWhoCanThenLogIn()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Details("rory.register@example.com").Concat(new[]
            {
                "show RegistrationRequest.AllowEmailMarketing", "set Password Rory-Pass-1", "run ContinueCommand", "set Postcode WV2 4AB", "run PostcodeLookUpCommand",
                "run SelectSuggestionCommand Suggestions[2]", "run ConfirmationCommand", "run NavigateToHomeCommand",
            }).Concat(LoginTests.Login("rory.register@example.com", "Rory-Pass-1")).Concat(new[] { "menu", "run ShowAccountDetailsCommand" }).ToArray());

            // Marketing emails were not chosen, so the request does not allow them.
            Assert.Contains("RegistrationRequest.AllowEmailMarketing: False", output);
            Shows(After(output, "run SelectSuggestionCommand Suggestions[2]", -1), "== RegistrationManualAddressViewModel ==",
                "NameNumberEntry: HasHadValue=True, IsRequired=True, ValidationIcon=Tick, ValidationIconTintHex=#2BA072, IsEntryValid=True, EntryValue=3",
                "IsConfirmButtonEnabled: True");
            Assert.Contains("== RegistrationConfirmationViewModel ==", After(output, "run ConfirmationCommand", -1));
            Assert.Contains("HeaderText=Hey Rory 👋", After(output, "run LoginCommand", -1));
            Shows(App.LastScreen(output), "UserFullName: Mrs. Rory Register", "UserEmail: rory.register@example.com",
                "PrimaryContactNumber: 07700 900456", "UserAddress: 3 Mock Street, WV2 4AB, Wolverhampton");
        }

        [Fact]
        public void Register_WithAnAddressTypedIn_CreatesAUserWithThatAddress()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Details("max.manual@example.com").Concat(new[]
            {
                "set Password Max-Pass-12", "run ContinueCommand", "run ManualAddressCommand", "set PostcodeEntry.EntryValue DY1 4QA",
                "set NameNumberEntry.EntryValue 21", "set StreetEntry.EntryValue Sample Way", "set CityEntry.EntryValue Dudley",
                "set CountyPicker.EntryValue CountyPicker.ItemsSource[2]", "run ConfirmationCommand", "run NavigateToHomeCommand",
            }).Concat(LoginTests.Login("max.manual@example.com", "Max-Pass-12")).Concat(new[] { "menu", "run ShowAccountDetailsCommand" }).ToArray());

            Assert.Contains("IsConfirmButtonEnabled: False", After(output, "set CityEntry.EntryValue Dudley", -1));
            Assert.Contains("== RegistrationConfirmationViewModel ==", After(output, "run ConfirmationCommand", -1));
            Assert.Contains("UserAddress: 21 Sample Way, DY1 4QA, Dudley", App.LastScreen(output));
        }

        [Fact]
        public void Register_AnEmailAlreadyRegistered_AndAPasswordTheRulesRefuse_AreToldOnTheirScreens()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Details("bea.buyer@example.com").Concat(new[]
            {
                "set EmailEntry.EntryValue new.buyer@example.com", "run ContinueCommand", "set Password lowercase-1", "run ContinueCommand",
            }).ToArray());

            Shows(After(output, "set EmailEntry.EntryValue bea.buyer@example.com", -1), "EmailErrorText: This email address is already registered",
                "EmailAlreadyInUse: True", "IsFormValid: False");
            Assert.StartsWith("== RegistrationViewModel ==", App.LastScreen(output.Substring(0, output.IndexOf("$ set EmailEntry.EntryValue new.buyer"))));
            Shows(App.LastScreen(output), "== RegistrationCreatePasswordViewModel ==", "PasswordAtLeast8Chars: True",
                "PasswordContainsUpperCase: False", "PasswordIsValid: False");
        }
    }
}
