/*
 * Default is an alias equal to Normal, 0, so both names compare equal and either is the default
 * value.
 */
namespace Dranono.Mobile.Services.Common.Formatters
{
    public enum DateFormatStyle
    {
        Normal,
        Simple,
        SimplePlusTimeZone,
        Uppercase,
        SpokenDateWithTimeZone,
        Default = Normal
    }
}
