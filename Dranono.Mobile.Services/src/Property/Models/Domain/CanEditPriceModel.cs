/*
 * Maps a JSON object with "value" and "reason" keys into a boolean and its explanation.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class CanEditPriceModel
    {
        [JsonProperty("value")]
        public bool Value { get; set; }
        [JsonProperty("reason")]
        public string Reason { get; set; }
    }
}
