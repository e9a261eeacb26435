/*
 * Property address sent in booking and user detail requests. Json.NET writes each field under its
 * attribute name, and a helper joins the non-blank address parts into one display string.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.BookVal.Models.Request
{
    using System.Text;

    public class Property
    {
        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postCode")]
        public string Postcode { get; set; }
        
        [JsonProperty("propertyToLet")]
        public bool PropertyToLet { get; set; }

        /// <summary>
        /// Null, empty and whitespace-only parts are skipped. County and PropertyToLet never
        /// appear. For example, "1 High St", "Flat 2", "Leeds" and "LS1 1AA" give "1 High St, Flat
        /// 2, Leeds, LS1 1AA".
        /// </summary>
        public string GetPropertyAddress()
        {
            var address = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(Line1))
            {
                address.Append(Line1);
            }

            if (!string.IsNullOrWhiteSpace(Line2))
            {
                address.Append($", {Line2}");
            }

            if (!string.IsNullOrWhiteSpace(Town))
            {
                // Town adds separators on both sides, so the postcode that follows reads ", Leeds,
                // LS1 1AA".
                address.Append($", {Town}, ");
            }

            if (!string.IsNullOrWhiteSpace(Postcode))
            {
                address.Append(Postcode);
            }

            return address.ToString();
        }
    }
}
