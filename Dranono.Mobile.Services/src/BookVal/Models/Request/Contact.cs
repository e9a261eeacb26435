/*
 * Contact details sent in a request: primary contact number, telephone and primary email. Json.NET
 * writes them under the camel-case names in their attributes, not under the C# property names.
 */
namespace Dranono.Mobile.Services.BookVal.Models.Request
{
    using Newtonsoft.Json;

    public class Contact
    {
        [JsonProperty("primaryContactNumber")]
        public string Primarycontactnumber { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        [JsonProperty("primaryEmail")]
        public string Primaryemail { get; set; }
    }
}
