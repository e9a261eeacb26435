/*
 * Identifies an expert by id and full name. Phone and Email are typed object, so any JSON value
 * deserializes into them.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class ExpertResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("fullname")]
        public string Fullname { get; set; }

        [JsonProperty("phone")]
        public object Phone { get; set; }

        [JsonProperty("email")]
        public object Email { get; set; }
    }
}
