/*
 * Query body for a lawyer lookup, holding a postcode and a firm name under lowercase JSON keys.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class LawyerLookupRequestModel
    {
        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("firm")]
        public string Firm { get; set; }
    }
}
