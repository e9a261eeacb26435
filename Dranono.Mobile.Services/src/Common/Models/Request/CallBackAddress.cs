/*
 * Holds a postal address for JSON exchange, with County and State kept as separate fields. Each
 * property is mapped by JsonProperty to a fixed camelCase key, so renaming a C# property leaves
 * the wire format unchanged.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Models.Request
{
    public class CallBackAddress
    {
        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("unitNumber")]
        public string UnitNumber { get; set; }

        [JsonProperty("locality")]
        public string Locality { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }
    }
}
