/*
 * Maps the JSON answer to a postcode lookup: the possible premises as number and street pairs, the
 * town, county and postcode, a status code with a message, and two boolean flags. Premises numbers
 * are strings, so a value such as "12A" fits. StatusCode and the flags are non-nullable, so fields
 * absent from the JSON read as 0 and false.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.PropertySearch.Models.Response
{
    public class PostcodeSearchResponseModel
    {
        public class PossibleAddress
        {
            [JsonProperty("number")]
            public string Number { get; set; }

            [JsonProperty("street")]
            public string Street { get; set; }
        }

        [JsonProperty("premises")]
        public List<PossibleAddress> Premises { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("statusCode")]
        public int StatusCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("isVirtualValuation")]
        public bool IsVirtualValuation { get; set; }

        [JsonProperty("isInDiaryManagementTrial")]
        public bool IsInDiaryManagementTrial { get; set; }
    }
}
