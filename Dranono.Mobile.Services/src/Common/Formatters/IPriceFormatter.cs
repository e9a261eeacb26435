/*
 * Turns prices into display text. The inputs are nullable market and advert min/max prices with
 * fallback text and a range prefix, or a single decimal or string price with an optional rent
 * frequency given as the enum or as text.
 */
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Common.Formatters
{
    public interface IPriceFormatter
    {
        string From(decimal? marketPrice, decimal? minAdvertPrice, decimal? maxAdvertPrice, string priceText, string defaultPriceText = null, string priceRangePrefix = "");

        string From(decimal? marketPrice);

        string From(decimal price, RentFrequency? rentFrequency = null);

        string From(decimal price, string rentFrequency);

        string From(string price, RentFrequency? rentFrequency = null);
    }
}
