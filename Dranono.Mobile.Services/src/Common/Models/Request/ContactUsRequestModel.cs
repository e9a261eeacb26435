/*
 * Request body for a contact-us submission, with each property mapped to a camel-case JSON name
 * through JsonProperty.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Models.Request
{
    public class ContactUsRequestModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("lastname")]
        public string Lastname { get; set; }

        [JsonProperty("contactNumber")]
        public string ContactNumber { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// The interest flags and ToLet are nullable, so each can be left unset as null instead of
        /// being forced to false.
        /// </summary>
        [JsonProperty("selling")]
        public bool? Selling { get; set; }

        [JsonProperty("buying")]
        public bool? Buying { get; set; }

        [JsonProperty("moreInfo")]
        public bool? MoreInfo { get; set; }

        [JsonProperty("isValuation")]
        public bool? IsValuation { get; set; }

        [JsonProperty("contactMethod")]
        public string ContactMethod { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// The address is nested as a CallBackAddress object.
        /// </summary>
        [JsonProperty("address")]
        public CallBackAddress Address { get; set; }

        [JsonProperty("toLet")]
        public bool? ToLet { get; set; }
    }
}
