/*
 * Joins address parts into one comma-separated line. Each part is trimmed, and null or blank parts
 * are skipped, so the line never starts with a separator or contains two in a row.
 */
using Dranono.Mobile.Services.Common.Formatters;
using System;

namespace Dranono.Mobile.Core.Common.Formatters
{
    public class AddressFormatter : IAddressFormatter
    {
        public string From(string number, string street, string town, string postcode)
        {
            var fullAddress = number?.Trim() ?? "";
            // A separator is added only when text already precedes it. For example, a null number,
            // street " High St " and town "Leeds" give "High St, Leeds".
            fullAddress += string.IsNullOrWhiteSpace(street) ? "" : (fullAddress.Length > 0 ? ", " + street.Trim() : street.Trim());
            fullAddress += string.IsNullOrWhiteSpace(town) ? "" : (fullAddress.Length > 0 ? ", " + town.Trim() : town.Trim());
            fullAddress += string.IsNullOrWhiteSpace(postcode) ? "" : (fullAddress.Length > 0 ? ", " + postcode.Trim() : postcode.Trim());
            return fullAddress;
        }

        /// <summary>
        /// County is ignored, so the output matches the four-part overload.
        /// </summary>
        public string From(string number, string street, string town, string county, string postcode)
        {
            return this.From(number, street, town, postcode);
        }

        /// <summary>
        /// Same joining rule as the four-part overload, but starting from the street with no
        /// number.
        /// </summary>
        public string From(string street, string town, string postcode)
        {
            var fullAddress = street?.Trim() ?? "";
            fullAddress += string.IsNullOrWhiteSpace(town) ? "" : (fullAddress.Length > 0 ? ", " + town.Trim() : town.Trim());
            fullAddress += string.IsNullOrWhiteSpace(postcode) ? "" : (fullAddress.Length > 0 ? ", " + postcode.Trim() : postcode.Trim());
            return fullAddress;
        }
    }
}
