/*
 * Hands out the IAddressFormatter that callers use to format addresses.
 */
using Dranono.Mobile.Services.Common.Formatters;

namespace Dranono.Mobile.Core.Common.Formatters
{
    public interface IAddressFormatterFactory
    {
        IAddressFormatter GetAddressFormatter();
    }
}
