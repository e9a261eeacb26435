/*
 * Turns the three nullable privacy flags from the server into plain flags, where a missing value
 * counts as no consent.
 */
using Dranono.Mobile.Services.Account.Models.Domain;
using Dranono.Mobile.Services.Account.Models.Response;

namespace Dranono.Mobile.Services.Account.Models.Extensions
{
    public static class PrivacyConsentResponseModelExtensions
    {
        /// <summary>
        /// The names differ on each side: HasAlertsOnMobile feeds MyPurpleTextsConsent and
        /// SearchEmailAlert feeds MyPropertyAlertsConsent.
        /// </summary>
        public static PrivacyConsentModel MapToPrivacyConsent(this PrivacyConsentResponseModel data) => new PrivacyConsentModel
        {
            MyPurpleTextsConsent = data.HasAlertsOnMobile.GetValueOrDefault(false),
            MyPropertyAlertsConsent = data.SearchEmailAlert.GetValueOrDefault(false),
            InvestmentConsent = data.HasInvestmentConsent.GetValueOrDefault(false)
        };
    }
}
