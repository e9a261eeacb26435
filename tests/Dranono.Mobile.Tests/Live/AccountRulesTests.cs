using Dranono.Mobile.Core.Registration.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared.Common.DataValidation;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// The checks behind the personal details, contact us and sign-up forms: phone numbers by the
    /// entry's contact type, postcodes, and the password rules of sign-up.
    /// </summary>
    [Collection(InProcess.Name)]
    public class AccountRulesTests
    {
        [Theory]
        [InlineData("07700 900123", ContactNumberType.Mobile, true)]
        [InlineData("+44 (7700) 900-123", ContactNumberType.Mobile, true)]
        [InlineData("0121 496 0002", ContactNumberType.Mobile, false)]
        [InlineData("0121 496 0002", ContactNumberType.Home, true)]
        [InlineData("07700 900123", ContactNumberType.Home, false)]
        [InlineData("0121 496 0002", ContactNumberType.DranonoProperty, true)]
        [InlineData("0121 496", ContactNumberType.DranonoProperty, false)]
        [InlineData("1121 496 0002", ContactNumberType.Other, false)]
        public void PhoneNumber_IsAUkNumber_OfTheEntrysType(string number, ContactNumberType type, bool valid)
        {
            Assert.Equal(valid, new PhoneNumberValidationService().ValidatePhoneNumberType(number, type));
        }

        [Theory]
        [InlineData("B91 1QT", true)]
        [InlineData("b911qt", true)]
        [InlineData(" SW1A 1AA ", true)]
        [InlineData("B91", false)]
        [InlineData("B91 1Q7", false)]
        [InlineData(null, false)]
        public void Postcode_IsAnOutwardThenAnInwardCode(string postcode, bool valid)
        {
            Assert.Equal(valid, new PostcodeValidatorService().ValidatePostCode(postcode));
        }

        [Theory]
        [InlineData("Rory-Pass-1", true, true, true, true)]
        [InlineData("Ab-1", false, true, true, true)]
        [InlineData("rory-pass-1", true, true, false, true)]
        [InlineData("RORY-PASS-1", true, false, true, true)]
        [InlineData("Rory-Pass", true, true, true, false)]
        public void SignUpPassword_NeedsEightCharactersALowerAndUpperCaseLetterAndANumber(string password, bool length, bool lower, bool upper, bool number)
        {
            InProcess.Build();

            var screen = new RegistrationCreatePasswordViewModel { Password = password };

            Assert.Equal((length, lower, upper, number), (screen.PasswordAtLeast8Chars, screen.PasswordContainsLowerCase, screen.PasswordContainsUpperCase, screen.PasswordContainsNumber));
            Assert.Equal(length && lower && upper && number, screen.PasswordIsValid);
        }
    }
}
