/*
 * Three privacy flags from the server, nullable so an absent value is told apart from false; the
 * mapper treats null as false.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Account.Models.Response
{
    public class PrivacyConsentResponseModel
    {
        [JsonProperty("searchEmailAlert")]
        public bool? SearchEmailAlert { get; set; }

        [JsonProperty("hasAlertsOnMobile")]
        public bool? HasAlertsOnMobile { get; set; }

        [JsonProperty("hasInvestmentConsent")]
        public bool? HasInvestmentConsent { get; set; }
    }
}
