/*
 * Turns a DateTimeFormat value into a .NET date/time format string, either a standard specifier or
 * a custom pattern. Many cases read CultureInfo.CurrentCulture on every call. For "en-US" they
 * return a 12-hour "tt" variant, often month-first, and for every other culture a 24-hour,
 * day-first one. The two ordinal formats call GetOrdinal to build an English day suffix, so the
 * caller must pass the day of the date being formatted. The two humanised values return plain
 * words instead of a pattern.
 */
using System;
using System.Globalization;

namespace Dranono.Mobile.Services.Common.Enums
{
    public static class DateTimeFormatExtensions
    {
        /// <summary>
        /// The day argument is read only by DateAtTimeLongWithOrdinals and DateWithOrdinals.
        /// Because the culture check happens on each call, the same enum value can give different
        /// patterns on threads with different cultures.
        /// </summary>
        public static string ToStringFormat(this DateTimeFormat dateTimeFormat, int? day = null)
        {
            switch (dateTimeFormat)
            {
                case DateTimeFormat.LongDate:
                    // "D" and "d" are standard specifiers, so the real long or short date pattern
                    // comes from the current culture.
                    return "D";
                case DateTimeFormat.LongDateAbbreviatedMonth:
                    return "dd MMM yyyy";
                case DateTimeFormat.ShortDate:
                    return "d";
                case DateTimeFormat.ShortDateShortYear:
                    // In a custom pattern, "/" stands for the culture's date separator, so the
                    // output can show another character. The day-first order is fixed here.
                    return "dd/MM/yy";
                case DateTimeFormat.LongDateShortName:
                    // Only the exact culture name "en-US" takes the month-first branch. Other
                    // English cultures such as "en-GB" get the day-first pattern.
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "ddd MMMM dd yyyy";
                    }
                    return "ddd dd MMMM yyyy";
                case DateTimeFormat.LongDateShortNameTime:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        // The en-US branch keeps the day-before-month order and changes only the
                        // clock to 12-hour with "tt".
                        return "ddd dd MMMM yyyy hh:mm tt";
                    }
                    return "ddd dd MMMM yyyy HH:mm";
                case DateTimeFormat.ShortDateShortNameTime:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        // Both branches keep dd/MM order. Only the hour part switches between
                        // 12-hour with designator and 24-hour.
                        return "dd/MM/yyyy hh:mm tt";
                    }
                    return "dd/MM/yyyy HH:mm";
                case DateTimeFormat.Time:
                    // "t" is the culture's standard short time pattern.
                    return "t";
                case DateTimeFormat.TimeSingle:
                    // Gives a 12-hour hour without a leading zero in every culture. "tt" prints
                    // the culture's AM/PM designator, which is empty in cultures that define none.
                    return "h:mm tt";
                case DateTimeFormat.Time24:
                    // For en-US this case returns a 12-hour clock with seconds and AM/PM. Other
                    // cultures get a 24-hour clock with seconds.
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "hh:mm:ss tt";
                    }
                    return "HH:mm:ss";
                case DateTimeFormat.Time24_NoAMPM:
                    // Unlike Time24NoSeconds below, this case is 24-hour for every culture, en-US
                    // included.
                    return "HH:mm";
                case DateTimeFormat.Time24NoSeconds:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "hh:mm tt";
                    }
                    return "HH:mm";
                case DateTimeFormat.LongDateLongNameTime:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "dddd MMMM dd yyyy hh:mm tt";
                    }
                    return "dddd dd MMMM yyyy HH:mmtt";
                case DateTimeFormat.LongDateLongName:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "dddd MMMM dd yyyy";
                    }
                    return "dddd dd MMMM yyyy";
                case DateTimeFormat.LongDateAbbreviatedMonthNoYear:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        // A single "d" prints the day without a leading zero, for example 5 rather
                        // than 05.
                        return "ddd MMM d";
                    }
                    return "ddd d MMM";
                case DateTimeFormat.LongDateShortNameShortDigitsTime:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "ddd MMM d yy hh:mm tt";
                    }
                    return "ddd d MMM yy HH:mm";
                case DateTimeFormat.LongDateShortNameNoYearShortDigitsTime:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        // "|" is not a format specifier, so the formatter copies it and the spaces
                        // around it into the output unchanged.
                        return "ddd MMM d | hh:mm tt";
                    }
                    return "ddd d MMM | HH:mm";
                case DateTimeFormat.LongDateShortNameNoYear:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "ddd MMMM d";
                    }
                    return "ddd d MMMM";
                case DateTimeFormat.DateAndMonth:
                    return "d MMMM";
                case DateTimeFormat.MonthAndYear:
                    return "MMMMM yyyy";
                case DateTimeFormat.DateAtTime:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        // "at" is quoted so it prints literally. Unquoted, "t" would be read as
                        // the AM/PM designator.
                        return "MMM d 'at' hh:mm tt";
                    }
                    return "d MMM 'at' HH:mm";
                case DateTimeFormat.DateAtTimeLong:
                    // A single "H" gives a 24-hour hour without a leading zero. This case has no
                    // en-US branch.
                    return "dddd d MMMM 'at' H:mm";
                case DateTimeFormat.DateAtTimeLongWithOrdinals:
                    // The suffix goes inside single quotes because its letters (s, t, n, d, r, h)
                    // would otherwise be read as format specifiers. For day 22 this yields "dddd
                    // d'nd' MMMM 'at' H:mm", and a null day gives the "th" suffix.
                    return $"dddd d'{GetOrdinal(day)}' MMMM 'at' H:mm";
                case DateTimeFormat.DateWithOrdinals:
                    return $"dddd d'{GetOrdinal(day)}' MMMM";
                case DateTimeFormat.Humanised:
                    // These values are words rather than patterns. Passing them to
                    // DateTime.ToString would make letters such as h, d and m act as specifiers.
                    return "humanised";
                case DateTimeFormat.HumanisedMinimal:
                    return "humanised minimal";
                case DateTimeFormat.HoursAndMinutes:
                    if (CultureInfo.CurrentCulture.Name == "en-US")
                    {
                        return "hh:mm tt";
                    }
                    return "HH:mm";
                default:
                    // Reached for any value without a case, including integers cast to
                    // DateTimeFormat that match no named member.
                    throw new ArgumentOutOfRangeException(nameof(dateTimeFormat), dateTimeFormat, null);
            }
        }

        /// <summary>
        /// Returns an English ordinal suffix for a day of the month. Only 1, 21 and 31 give "st", 2
        /// and 22 give "nd", and 3 and 23 give "rd". Everything else gives "th", including 11, 12
        /// and 13, null, 0 and numbers above 31.
        /// </summary>
        private static string GetOrdinal(int? day)
        {
            if (!day.HasValue)
                return "th";

            switch (day)
            {
                case 1:
                    return "st";
                case 2:
                    return "nd";
                case 3:
                    return "rd";
                case 21:
                    return "st";
                case 22:
                    return "nd";
                case 23:
                    return "rd";
                case 31:
                    return "st";
                default:
                    return "th";
            }
        }
    }
}
