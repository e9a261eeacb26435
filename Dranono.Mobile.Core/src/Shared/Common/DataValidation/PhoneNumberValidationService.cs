using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;

namespace Dranono.Mobile.Shared.Common.DataValidation
{
    /// <summary>
    /// UK numbers: spaces, brackets and dashes are ignored and +44 stands for the leading 0; a
    /// number then has 10 or 11 digits starting with 0, and a mobile number starts with 07.
    /// </summary>
    public class PhoneNumberValidationService : IPhoneNumberValidationService, ICanValidateNumberType
    {
        private static string Digits(string number)
        {
            var trimmed = new string((number ?? string.Empty).Where(c => char.IsDigit(c) || c == '+').ToArray());
            return trimmed.StartsWith("+44") ? "0" + trimmed.Substring(3) : trimmed;
        }

        private static bool IsValid(string digits)
            => digits.All(char.IsDigit) && digits.StartsWith("0") && digits.Length >= 10 && digits.Length <= 11;

        private static bool IsMobile(string digits) => digits.StartsWith("07");

        public Task<bool> ValidatePhoneNumber(string number) => Task.FromResult(IsValid(Digits(number)));

        /// <summary>
        /// The rules need no data, so there is nothing to load.
        /// </summary>
        public Task EnsureInitialisedAsync() => Task.CompletedTask;

        public ContactNumberType GetNumberType(string number)
            => IsMobile(Digits(number)) ? ContactNumberType.Mobile : ContactNumberType.Home;

        public bool ValidatePhoneNumberType(string number, ContactNumberType type)
        {
            var digits = Digits(number);
            if (!IsValid(digits))
                return false;
            switch (type)
            {
                case ContactNumberType.Mobile:
                    return IsMobile(digits);
                case ContactNumberType.Home:
                    return !IsMobile(digits);
                default:
                    return true;
            }
        }
    }
}
