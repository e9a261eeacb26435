using System.Text.RegularExpressions;

namespace Dranono.Mobile.Shared.Common.Helpers
{
    /// <summary>
    /// Checks for form fields. Names and towns are letters with spaces, hyphens, apostrophes and
    /// full stops; house names, numbers and streets may also hold digits, commas and slashes.
    /// </summary>
    public static class FormValidationHelper
    {
        private static readonly Regex EmailAddress = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        private static readonly Regex Name = new Regex(@"^\s*\p{L}[\p{L} '\-.]*$");
        private static readonly Regex AddressItem = new Regex(@"^\s*\p{L}[\p{L} '\-.,&]*$");
        private static readonly Regex AddressItemWithNumbers = new Regex(@"^\s*[\p{L}\d][\p{L}\d '\-.,&/]*$");

        public static bool ValidateEmailAddress(string email) => email != null && EmailAddress.IsMatch(email);

        public static bool ValidateName(string name) => name != null && Name.IsMatch(name);

        public static bool ValidateAddressItem(string addressItem) => addressItem != null && AddressItem.IsMatch(addressItem);

        public static bool ValidateAddressItemWithNumbers(string addressItem)
            => addressItem != null && AddressItemWithNumbers.IsMatch(addressItem);
    }
}
