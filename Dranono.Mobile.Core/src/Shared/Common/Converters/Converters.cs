using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dranono.Mobile.Shared.Common.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public static InverseBooleanConverter Instance { get; } = new InverseBooleanConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>
    /// True for any value but null.
    /// </summary>
    public class IsNotNullBooleanConverter : IValueConverter
    {
        public static IsNotNullBooleanConverter Instance { get; } = new IsNotNullBooleanConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// True gives "Yes" and anything else "No".
    /// </summary>
    public class BooleanToYesNoConverter : IValueConverter
    {
        public static BooleanToYesNoConverter Instance { get; } = new BooleanToYesNoConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b ? "Yes" : "No";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => "Yes".Equals(value);
    }
}
