/*
 * Third party consent update body, reusing the response entry type for each changed consent, with
 * the source area name and media alongside.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Account.Models.Response;

namespace Dranono.Mobile.Services.Account.Models.Request
{
    public class UpdateThirdPartyConsentsRequestModel
    {
        [JsonProperty("updatedConsents")]
        public IEnumerable<ThirdPartyConsentResponseModel> UpdatedConsents { get; set; }

        [JsonProperty("consentSource")]
        public string ConsentSource { get; set; }

        [JsonProperty("media")]
        public string Media { get; set; }
    }
}
