using System;
using System.Globalization;
using System.Linq;

namespace Dranono.Mobile.Shared.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The first letters of the first and last words in capitals, "Jane Mary Smith" gives "JS";
        /// one word gives one letter and a blank name gives "".
        /// </summary>
        public static string GetInitials(this string name)
        {
            var words = name.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return string.Empty;

            var initials = words.Length == 1
                ? words[0].Substring(0, 1)
                : words[0].Substring(0, 1) + words[words.Length - 1].Substring(0, 1);
            return initials.ToUpperInvariant();
        }

        /// <summary>
        /// An 11-digit UK number (+44 read as 0) spaced as "07123 456789", or "020 7946 0000" for
        /// 02 numbers; anything else comes back as given.
        /// </summary>
        public static string ToFormattedUkPhoneNumber(this string phoneNumber)
        {
            if (string.IsNullOrWhiteSpace(phoneNumber))
                return phoneNumber;

            var digits = new string(phoneNumber.Where(char.IsDigit).ToArray());
            if (phoneNumber.TrimStart().StartsWith("+44"))
                digits = "0" + digits.Substring(2);

            if (digits.Length != 11 || !digits.StartsWith("0"))
                return phoneNumber;

            return digits.StartsWith("02")
                ? $"{digits.Substring(0, 3)} {digits.Substring(3, 4)} {digits.Substring(7)}"
                : $"{digits.Substring(0, 5)} {digits.Substring(5)}";
        }

        /// <summary>
        /// Capitals with one space before the inward code, "b903qr" gives "B90 3QR".
        /// </summary>
        public static string ToPostcodeFormat(this string postcode)
        {
            if (string.IsNullOrWhiteSpace(postcode))
                return postcode;

            var compact = new string(postcode.Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
            return compact.Length > 3 ? compact.Insert(compact.Length - 3, " ") : compact;
        }

        /// <summary>
        /// A number such as "250000" as currency with no pence, as "{0:c0}" gives it elsewhere;
        /// text that is not a number comes back as given.
        /// </summary>
        public static string ToCurrency(this string price)
        {
            return decimal.TryParse(price, NumberStyles.Number, CultureInfo.InvariantCulture, out var value)
                ? string.Format("{0:c0}", value)
                : price;
        }
    }
}
