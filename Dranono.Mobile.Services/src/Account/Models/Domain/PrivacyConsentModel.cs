/*
 * Three privacy consent flags, filled from the server response and read when building the update.
 */
namespace Dranono.Mobile.Services.Account.Models.Domain
{
    public class PrivacyConsentModel
    {
        public bool MyPropertyAlertsConsent { get; set; }
        public bool MyPurpleTextsConsent { get; set; }
        public bool InvestmentConsent { get; set; }
    }
}
