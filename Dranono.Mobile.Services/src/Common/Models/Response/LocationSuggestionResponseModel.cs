/*
 * Response listing location suggestions, each with a string id and a display name, bound to the
 * JSON keys locations, id and name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class LocationSuggestionResponseModel
    {
        [JsonProperty("locations")]
        public List<Location> Locations { get; set; }

        public class Location
        {
            [JsonProperty("id")]
            public string Id { get; set; }
            [JsonProperty("name")]
            public string Name { get; set; }
        }
    }
}
