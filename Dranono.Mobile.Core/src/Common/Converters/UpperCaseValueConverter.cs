using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Dranono.Mobile.Core.Common.Converters
{
    public class UpperCaseValueConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value becomes empty text. ToUpper uses the current culture, not the culture
            // argument.
            value = value ?? string.Empty;
            return value.ToUpper();
        }
    }
}
