/*
 * Response body of an address lookup: a list of premises with a shared town, county and postcode,
 * plus a status code, message and virtual valuation flag carried in the body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class AddressLookupResponseModel
    {
        [JsonProperty("premises")]
        public IList<AddressLookupPremisesModel> Premises { get; set; }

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

        /// <summary>
        /// Its properties carry no JsonProperty attribute, so Newtonsoft binds them by property
        /// name and matches case-insensitively when deserialising.
        /// </summary>
        public class AddressLookupPremisesModel
        {
            public string Number { get; set; }
            public string Street { get; set; }

        }
    }
}
