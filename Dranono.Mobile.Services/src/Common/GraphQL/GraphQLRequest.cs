/*
 * JSON request body for a GraphQL call, serialised with lowercase query and variables keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.GraphQL
{
    public class GraphQLRequest
    {
        [JsonProperty("query")]
        public string Query { get; set; }

        [JsonProperty("variables")]
        public Dictionary<string, object> Variables { get; set; }
    }
}
