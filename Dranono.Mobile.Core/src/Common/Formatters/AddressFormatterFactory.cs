/*
 * Returns a new AddressFormatter on each call, typed only as IAddressFormatter.
 */
using Dranono.Mobile.Services.Common.Formatters;

namespace Dranono.Mobile.Core.Common.Formatters
{
    public class AddressFormatterFactory : IAddressFormatterFactory
    {
        public IAddressFormatter GetAddressFormatter()
        {
            return new AddressFormatter();
        }
    }
}
