/*
 * Privacy update body: three plain flags, the requesting area's name and the media text, all
 * filled by PrivacyConsentRequestHelper.
 */
using Dranono.Mobile.Services.Account.Enums;

namespace Dranono.Mobile.Services.Account.Models.Request
{
    public class UpdatePrivacyConsentRequestModel
    {
        public bool SearchEmailAlert { get; set; }

        public bool HasAlertsOnMobile { get; set; }

        public bool HasInvestmentConsent { get; set; }

        public string ConsentSource { get; set; }

        public string Media { get; set; }
    }
}
