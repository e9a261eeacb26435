/*
 * Address parts mapped from lowercase JSON keys. FormattedAddress resolves IAddressFormatter from
 * the IoC container on every read, so a formatter must be registered before it is accessed.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class SimpleAddressModel
    {
        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        public string FormattedAddress => IoC.Container.Get<IAddressFormatter>().From(Line1, Line2, Town, Postcode);
    }
}
