/*
 * Describes an expert with string contact fields, a nullable id and a post-sales flag. The seller
 * demo data fills one with placeholder texts and leaves the id null.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class ExpertViewModel
    {
        [JsonProperty(PropertyName = "id")] 
        public int? Id { get; set; }

        [JsonProperty(PropertyName = "isPostSalesSupport")]
        public bool IsPostSalesSupport { get; set; }

        [JsonProperty(PropertyName = "fullname")]
        public string Fullname { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
    }
}
