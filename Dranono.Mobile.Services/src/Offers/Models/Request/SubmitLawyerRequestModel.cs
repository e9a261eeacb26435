/*
 * Request body that sets the lawyer for an offer: firm, address lines, town, county, postcode,
 * contact name, email, telephone, a reference and a default-lawyer flag. Its keys match
 * LawyerDetailsResponseModel for the fields the two share.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class SubmitLawyerRequestModel
    {
        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        [JsonProperty("firm")]
        public string Firm { get; set; }

        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        /// <summary>
        /// Because this is a plain bool, leaving it unset sends false.
        /// </summary>
        [JsonProperty("useDefaultLawyer")]
        public bool UseDefaultLawyer { get; set; }
    }
}
