/*
 * One third party consent entry, read from the server and also reused for each entry in the update
 * request body.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Account.Models.Response
{
    public class ThirdPartyConsentResponseModel
    {
        [JsonProperty("consentType")]
        public string ConsentType { get; set; }

        [JsonProperty("consent")]
        public bool Consent { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("logoUrl")]
        public string LogoUrl { get; set; }
    }
}
