/*
 * Builds price text using the current culture's currency format with no decimals ("c0"). It
 * chooses between a market price, an advert price range and fallback text, or adds a rent
 * frequency suffix.
 */
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Shared.Common.Extensions;
using System;

namespace Dranono.Mobile.Core.Common.Formatters
{
    public class PriceFormatter : IPriceFormatter
    {
        public string From(
            decimal? marketPrice,
            decimal? minAdvertPrice,
            decimal? maxAdvertPrice,
            string priceText,
            string defaultPriceText = null,
            string priceRangePrefix = "")
        {
            // A positive market price takes priority; 250000 gives "£250,000" under a
            // pound-sterling culture.
            if (marketPrice.HasValue && marketPrice.Value > 0)
            {
                return string.Format("{0:c0}", marketPrice);
            }
            else if (minAdvertPrice.GetValueOrDefault() != 0 && maxAdvertPrice.GetValueOrDefault() != 0)
            {
                var range = string.Format("{0:c0} - {1:c0}", minAdvertPrice, maxAdvertPrice);
                return (priceRangePrefix + " " + range).Trim();
            }

            // If priceText is null, defaultPriceText is used, and that can also be null.
            return priceText ?? defaultPriceText;
        }

        public string From(decimal? marketPrice)
        {
            if (marketPrice.HasValue && marketPrice.Value > 0)
            {
                return string.Format("{0:c0}", marketPrice);
            }
            // A zero or negative price is shown as a raw number, such as "0", and null gives "".
            return $"{marketPrice}";
        }

        /// <summary>
        /// Monthly adds " pcm" and Weekly adds " pcw"; null or any other frequency adds nothing.
        /// </summary>
        public string From(decimal price, RentFrequency? rentFrequency = null)
        {
            return string.Format("{0:c0}", price)
                + (rentFrequency.HasValue && rentFrequency.Value == RentFrequency.Monthly ? " pcm" 
                    : (rentFrequency.HasValue && rentFrequency.Value == RentFrequency.Weekly) ? " pcw" : "");
        }

        /// <summary>
        /// A caller-supplied suffix is added after one space, and is left out when null or empty.
        /// </summary>
        public string From(decimal price, string rentFrequency)
        {
            return string.Format("{0:c0}", price)
                + (string.IsNullOrEmpty(rentFrequency) ? "" : " " + rentFrequency);
        }

        /// <summary>
        /// The string is turned into currency text by ToCurrency, then the same suffix rule as the
        /// decimal overload is applied.
        /// </summary>
        public string From(string price, RentFrequency? rentFrequency = null)
        {
            return price.ToCurrency()
                + (rentFrequency.HasValue && rentFrequency.Value == RentFrequency.Monthly ? " pcm" 
                    : (rentFrequency.HasValue && rentFrequency.Value == RentFrequency.Weekly) ? " pcw" : "");
        }
    }
}
