/*
 * Builds one address string from its parts. The overloads take street, town and postcode,
 * optionally with a number and additionally a county.
 */
namespace Dranono.Mobile.Services.Common.Formatters
{
    public interface IAddressFormatter
    {
        string From(string number, string street, string town, string postcode);

        string From(string number, string street, string town, string county, string postcode);

        string From(string street, string town, string postcode);
    }
}
