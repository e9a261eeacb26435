/*
 * Lookup result holding only a lawyer's name, email and telephone under lowercase keys; no firm or
 * address comes back.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class LawyerLookupResponseModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }
    }
}
