/*
 * Strips dots and commas from a typed price, keeps at most the first twelve characters, and
 * reprints the number with the current culture's group separators.
 */
using System;
using System.Globalization;

namespace Dranono.Mobile.Services.Common.Utils
{
    public static class CommonUtils
    {
        public const int MaxPriceFigures = 12;

        public static string GetFormattedPriceText(string inputValue)
        {
            if (string.IsNullOrEmpty(inputValue))
            return string.Empty;

            var strippedText = inputValue.Replace(".", string.Empty).Replace(",", string.Empty);
            
            if (strippedText.Length > MaxPriceFigures)
            {
                strippedText = strippedText.Substring(0, MaxPriceFigures);
            }

            // A failed parse leaves parsed at 0, so "abc" gives "0"; "1.234,5" becomes 12345 and
            // prints as "12,345" under en-US.
            UInt64.TryParse(strippedText, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var parsed);
            strippedText = string.Format("{0:#,##0}", parsed);
            
            return strippedText; 
        }
    }
}
