using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Dranono.Mobile.Core.Common.Converters
{
    public class StringFormatValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (parameter == null)
                return value;

            // The parameter becomes the format spec inside {0:...}. For example, "N2" with 1234.5
            // gives "1,234.50" under an English culture.
            return string.Format(culture, "{0:" + parameter.ToString() + "}", value);
        }
    }
}
