/*
 * Reads a value from a string-keyed object dictionary as text, or as a nullable int parsed from
 * that text. A missing key, a null value or unparseable text all give null instead of throwing.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Core.Common.Extensions
{
    public static class IDictionaryExtensions
    {
        public static string GetValueAsString(this IDictionary<string, object> data, string key)
        {
            if (data.TryGetValue(key, out var value))
            {
                // The value is turned into text by interpolation, so a boxed 42 comes back as
                // "42".
                return value == null ? null : $"{value}";
            }
            else
            {
                return null;
            }
        }

        public static int? GetValueAsNullableInt(this IDictionary<string, object> data, string key)
        {
            var value = data.GetValueAsString(key);

            // Text such as "12a" or "  " fails the check, so the result is null.
            if (!string.IsNullOrWhiteSpace(value) && int.TryParse(value, out var integer))
            {
                return (int?)integer;
            }

            return null;
        }
    }
}
