/*
 * Maps the server's marketing options into consent models: key to key, label to display text and
 * value to the given flag.
 */
using System.Linq;
using Dranono.Mobile.Services.Account.Models.Domain;
using Dranono.Mobile.Services.Account.Models.Response;

namespace Dranono.Mobile.Services.Account.Models.Extensions
{
    public static class MarketingConsentResponseModelExtensions
    {
        /// <summary>
        /// MarketingOptions must not be null, since Select throws on a null source; the list is
        /// built at once.
        /// </summary>
        public static MarketingConsentModel MapToMarketingConsent(this MarketingConsentResponseModel data) => new MarketingConsentModel
        {
            SavedAt = data.SavedAt,
            Consents = data.MarketingOptions.Select(o =>
                    new ConsentModel
                    {
                        ConsentKey = o.Key,
                        DisplayText = o.Label,
                        ConsentGiven = o.Value
                    })
                .ToList()
        };
    }
}
