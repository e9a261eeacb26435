/*
 * Carries a property id. As an int it is never null, so it is always written.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries
{
    public class PropertyInput
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
    }
}
