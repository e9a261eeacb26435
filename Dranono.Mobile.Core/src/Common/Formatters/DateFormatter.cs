/*
 * Turns dates into display text, either through a DateTimeFormat pattern or as relative wording,
 * and also acts as a one-way Xamarin.Forms binding converter. Convert wraps the bound value and
 * passes it to ToString, sometimes through a parameter naming one or more formats. ToString
 * formats the user's time. When the device zone differs, or a non-default style is asked for, it
 * also formats the local time, and ApplyStyle chooses what to return. Format either applies a
 * pattern or sends the value to one of four humanising routines, each comparing the value with
 * "now" in the same zone.
 */
using System;
using System.Globalization;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Models;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Formatters
{
    public class DateFormatter : IDateFormatter, IValueConverter
    {
        public string ToString(DateTimeFormat format, DateTimeExtended date, DateFormatStyle style = DateFormatStyle.Default)
        {
            // Only the kind is changed to Local; the clock value of the user time stays as it is.
            var formattedPrimaryDate = Format(DateTime.SpecifyKind(date.UserDateTime, DateTimeKind.Local), date.UserIanaTimeZoneId ,format);

            // With the default style, the user-zone text alone is returned when no local zone id
            // is known or both zones have the same abbreviation.
            if (style == DateFormatStyle.Default && (string.IsNullOrEmpty(date.LocalIanaTimeZoneId) || date.LocalTimeZoneAbbreviation == date.UserTimeZoneAbbreviation))
            {
                return formattedPrimaryDate;
            }

            // The secondary text uses the device-local time and zone id.
            var formattedSecondaryDate = Format(date.LocalDateTime, date.LocalIanaTimeZoneId, format);

            return ApplyStyle(date, style, formattedPrimaryDate, formattedSecondaryDate);
        }

        /// <summary>
        /// Both branches return the local text. SpokenDateWithTimeZone appends the local
        /// abbreviation, and any other style returns the local text, or "" when it is null.
        /// </summary>
        private string ApplyStyle(
            DateTimeExtended date,
            DateFormatStyle style,
            string formattedPrimaryDate,
            string formattedSecondaryDate)
        {
            switch (style)
            {
                case DateFormatStyle.SpokenDateWithTimeZone:
                    return formattedSecondaryDate + " " + date.LocalTimeZoneAbbreviation;

                default:
                    return formattedSecondaryDate ?? "";
            }
        }

        /// <summary>
        /// The DateTime is wrapped by GetDateTimeExtended with a null argument, then formatted with
        /// the default style.
        /// </summary>
        public string ToString(DateTime inputDate, DateTimeFormat format)
        {
            return ToString(
                format,
                inputDate.GetDateTimeExtended(null),
                DateFormatStyle.Default);
        }

        private string Format(DateTime dateTime, string ianaTimeZoneId, DateTimeFormat format)
        {
            if (IsHumanised(format))
            {
                // "Now" is built from the current UTC time and the same zone id, so day
                // comparisons use one clock.
                var currentDateTimeNow = new DateTimeExtended(DateTime.UtcNow, ianaTimeZoneId).LocalDateTime;
                // The value is also converted to UTC for TimeAgo, which measures elapsed time
                // against DateTime.UtcNow.
                var dateTimeExtended = new DateTimeExtended((dateTime).LocalToUtc(ianaTimeZoneId));
                return HumaniseDate(dateTime, dateTimeExtended, currentDateTimeNow, format);
            }
            else
            {
                // For other formats, the pattern comes from ToStringFormat, which is given the day
                // of the month.
                return dateTime.ToString(format.ToStringFormat(dateTime.Day));
            }
        }

        private bool IsHumanised(DateTimeFormat format) =>           
            format == DateTimeFormat.HumaniseDateTime ||
            format == DateTimeFormat.HumaniseDateForMessageCentre ||
            format == DateTimeFormat.ConversationsListTimeFormat ||
            format == DateTimeFormat.TimeAgo;


        /// <summary>
        /// HumaniseDateTime, the only remaining humanised format, falls through to Humanise.
        /// </summary>
        private string HumaniseDate(
            DateTime dateTime,
            DateTimeExtended dateTimeExtended,
            DateTime dateTimeNow,
            DateTimeFormat format)
        {
            if (format == DateTimeFormat.ConversationsListTimeFormat)
            {
                return TimeStampDate(dateTime, dateTimeNow);
            }
            else if (format == DateTimeFormat.HumaniseDateForMessageCentre)
            {
                return HumaniseMinimal(dateTime, dateTimeNow);
            }
            else if (format == DateTimeFormat.TimeAgo)
            {
                return TimeAgo(dateTimeExtended);
            }
            else
            {
                return Humanise(dateTime, dateTimeNow);
            }
        }

        /// <summary>
        /// Checks elapsed time against rising thresholds and returns at the first match. For
        /// example, 90 seconds gives "a few minutes ago", 5.5 hours floors to "5 hours ago", 36
        /// hours gives "yesterday", 10 days gives "1 week ago", and more than 30 days gives the
        /// short date.
        /// </summary>
        private string TimeAgo(DateTimeExtended dateTimeExtended)
        {
            var timeSpan = DateTime.UtcNow.Subtract(dateTimeExtended.UtcDateTime);
            var timeSpanString = string.Empty;

            // A negative span means a future time; it is shown as a short date.
            if (timeSpan.TotalSeconds < 0)
            {
                return dateTimeExtended.UserDateTime.ToString("d");
            }

            if (timeSpan.TotalSeconds < 60)
            {
                return "just now";
            }

            if (timeSpan.TotalMinutes < 3)
            {
                return "a few minutes ago";
            }

            if (timeSpan.TotalMinutes < 60)
            {
                return "in the last hour";
            }

            if (timeSpan.TotalHours < 24)
            {
                var hours = Math.Floor(timeSpan.TotalHours);
                return hours != 1 ? $"{hours} hours ago" : "1 hour ago";
            }

            //Yesterday
            if (Math.Floor(timeSpan.TotalDays) == 1)
            {
                return "yesterday";
            }

            //Less than days
            if (timeSpan.TotalDays <= 7)
            {
                // Spans under 2 days are handled above, so this shows 2 to 7 days. A span of 7.5
                // days goes on to the weeks branch as "1 week ago".
                return $"{Math.Floor(timeSpan.TotalDays)} days ago";
            }

            //Less than weeks
            if (timeSpan.TotalDays <= 30)
            {
                var weeks = Math.Floor(timeSpan.TotalDays / 7);
                return weeks != 1 ? $"{weeks} weeks ago" : "1 week ago";              
            }

            if (timeSpan.TotalDays > 30)
            {
                return dateTimeExtended.UserDateTime.ToString("d");
            }

            return timeSpanString;
        }

        /// <summary>
        /// Checks in order: today gives "HH:mm", the day before gives "Yesterday", 2 to 6 days back
        /// gives the weekday name, the same year gives "d MMM", and anything else adds the year. A
        /// future date in the same year falls to "d MMM".
        /// </summary>
        private string TimeStampDate(DateTime dateTime, DateTime dateTimeNow)
        {
            if (dateTime.Date == dateTimeNow.Date)
            {
                return dateTime.ToString("HH:mm");
            }
            else if (dateTime.Date == dateTimeNow.Date.AddDays(-1))
            {
                return "Yesterday";
            }
            else if (dateTime.Date < dateTimeNow.Date && dateTime.Date > dateTimeNow.Date.AddDays(-7))
            {
                return dateTime.ToString("dddd");
            }
            else if (dateTime.Year == dateTimeNow.Year)
            {
                return dateTime.ToString("d MMM");
            }
            else
            {
                return dateTime.ToString("d MMM yyyy");
            }
        }

        /// <summary>
        /// Today shows only the time. Other days prefix the time with the minimal text, for example
        /// "Tue 9:05".
        /// </summary>
        private string Humanise(DateTime dateTime, DateTime dateTimeNow)
        {
            var timeFormat = "H:mm";

            if (dateTime.Date == dateTimeNow.Date)
            {
                return dateTime.ToString(timeFormat);
            }

            return HumaniseMinimal(dateTime, dateTimeNow) + " " + dateTime.ToString(timeFormat);
        }

        /// <summary>
        /// Compares calendar days only. Under a week gives the short weekday name, an older date in
        /// the same year gives day and short month, and anything older gives the short date.
        /// </summary>
        private string HumaniseMinimal(DateTime dateTime, DateTime dateTimeNow)
        {
            if (dateTime.Date == dateTimeNow.Date)
            {
                return dateTime.ToString("H:mm");
            }

            TimeSpan difference = dateTimeNow.Date - dateTime.Date;

            // A future date has negative Days, so it also lands here and shows a weekday.
            if (difference.Days < 7)
            {
                return dateTime.ToString("ddd");
            }
            else if (difference.Days >= 7 && dateTime.Year == dateTimeNow.Year)
            {
                return dateTime.ToString("dd MMM");
            }

            return dateTime.ToString("d");
        }

        /// <summary>
        /// A bound DateTime is relabelled as UTC and wrapped. A DateTimeExtended is used as given,
        /// and any other value, including null, gives "". Without a parameter, HumaniseDateTime is
        /// used.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dateValue = value as DateTimeExtended;

            if (value is DateTime)
            {
                var date = ((DateTime)value);
                date = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                dateValue = new DateTimeExtended(date);
            }

            if (dateValue != null)
            {
                if (parameter != null)
                {
                    return SeperateString(dateValue, parameter.ToString());
                }
                else
                {
                    return ToString(DateTimeFormat.HumaniseDateTime, dateValue, DateFormatStyle.Default);
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A parameter containing apostrophes is split on them. Each piece that Enum.TryParse reads
        /// as a DateTimeFormat, including numeric text, is replaced by its formatted date. Other
        /// pieces stay literal, and all are joined with no separator. For example, "X' at 'Y" with
        /// format names X and Y gives the formatted X, then " at ", then the formatted Y.
        /// </summary>
        private string SeperateString(DateTimeExtended inputDate, string parameter)
        {
            if (parameter != null)
            {
                if (parameter.Contains("\'"))
                {
                    char[] delimiter = "\'".ToCharArray();
                    string[] substrings = parameter.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

                    string[] newArr = substrings;
                    for (int i = 0; i < substrings.Length; i++)
                    {
                        if (Enum.TryParse(
                            substrings[i],
                            out DateTimeFormat outFormatParsedString))
                        {                           
                            newArr[i] = ToString(outFormatParsedString, inputDate, DateFormatStyle.Default);                                                                       
                        }
                    }

                    return string.Join("", newArr);
                }
                else
                {
                    // Without apostrophes, the whole parameter must name a format; otherwise the
                    // result is "".
                    if (Enum.TryParse(parameter, out DateTimeFormat outFormatParamString))
                    {
                        return ToString(outFormatParamString, inputDate, DateFormatStyle.Default);
                    }
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back to the source throws.
            throw new NotSupportedException();
        }
    }
}
