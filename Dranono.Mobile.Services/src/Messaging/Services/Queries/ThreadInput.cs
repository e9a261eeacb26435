/*
 * Names a single thread by its string id for a query.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries
{
    public class ThreadInput
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
