using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Dranono.Mobile.Core.Common.Converters
{
    /// <summary>
    /// Returns the logical negation of a bool source value.
    /// </summary>
    public class InverseBooleanValueConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }
    }
}
