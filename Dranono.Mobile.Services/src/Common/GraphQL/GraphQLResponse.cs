/*
 * Deserialisation target for a GraphQL response, holding typed data and a list of errors, each
 * with an optional extensions block of message, HTTP status and code.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.GraphQL
{
    public class GraphQLResponse<T>
    {
        public List<Error> Errors { get; set; }

        public T Data { get; set; }
        /// <summary>
        /// True when any error's message differs from ignore. A null or empty Errors list gives
        /// false, and when ignore is null, errors with a null message are not counted.
        /// </summary>
        public bool CheckForGraphQLErrors(string ignore = null)
        {
            return Errors != null && Errors.Any(x => x.Message != ignore);
        }

        public class Error
        {
            [JsonProperty("message")]
            public string Message { get; set; }
            
            [JsonProperty("extensions")]
            public Extensions Extensions { get; set; }
        }
        
        public class Extensions
        {
            [JsonProperty("message")]
            public string Message { get; set; }
            
            [JsonProperty("httpStatusCode")]
            public int HttpStatusCode { get; set; }
            
            [JsonProperty("code")]
            public string Code { get; set; }
        }
    }
}
