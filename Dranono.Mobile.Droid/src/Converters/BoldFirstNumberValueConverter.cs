/*
 * Declares an MvvmCross string value converter with only a parameterless constructor.
 */
using MvvmCross.Converters;

namespace Dranono.Mobile.Droid.Converters
{
    public class BoldFirstNumberValueConverter : MvxValueConverter<string>
    {
        public BoldFirstNumberValueConverter(){}
    }
}
