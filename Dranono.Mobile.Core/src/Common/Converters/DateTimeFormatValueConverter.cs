using System;
using System.Globalization;
using MvvmCross.Converters;
using Dranono.Mobile.Services.Common.Extensions;

namespace Dranono.Mobile.Core.Common.Converters
{
    public class DateTimeFormatValueConverter : MvxValueConverter<DateTime>
    {
        protected override object Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime time = value;
            // Kind Unspecified is also converted, so such values are assumed to be UTC.
            if (value.Kind != DateTimeKind.Local)
            {
                time = value.UtcToLocal("Europe/London");
            }
            if (parameter != null && parameter is string && !string.IsNullOrWhiteSpace((string)parameter))
            {
                var dateFormatTemplate = (string)parameter;
               
                if (dateFormatTemplate.Contains("{suffix}"))
                {
                    var suffix = GetDaySuffix(time.Day);                  
                    // The suffix is quoted so the formatter prints it literally. For example,
                    // "d{suffix} MMM" on the 22nd gives "22nd" followed by the month.
                    var detailFormatTemplate = dateFormatTemplate.Replace("{suffix}", $"'{suffix}'");
                    return time.ToString(detailFormatTemplate, culture);
                }
                return time.ToString(dateFormatTemplate, culture);
            }

            var d = GetDaySuffix(time.Day);            
            // Gives weekday, day with suffix, month name, four-digit year, "at", then 24-hour
            // time.
            var normalFormat = $"dddd d'{d}' MMMM yyyy 'at' HH:mm";
            return time.ToString(normalFormat, culture);
        }

        /// <summary>
        /// The days 11, 12 and 13 fall to the default, giving "th".
        /// </summary>
        private static string GetDaySuffix(int day)
        {
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }
    }

}
