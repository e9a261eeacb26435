/*
 * Query variables that identify one property by its id.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Property.Services.Queries
{
    public class PropertyInput
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
