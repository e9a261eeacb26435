/*
 * Maps a geocoding JSON reply: a status string and a list of results, each holding a location with
 * latitude and longitude as doubles. Deserialization relies on the lower-case names in the
 * JsonProperty attributes, so renaming the C# properties is harmless but changing those names is
 * not.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.PropertySearch.Models.Response
{
    public class PBGeocodeServiceResponseModel {
       [JsonProperty("results")]
        public List<Result> Results
        {
            get; set;
        }

       [JsonProperty("status")]
        public string Status
        {
            get; set;
        }

        public class Location
        {
           [JsonProperty("lat")]
            public double Lat
            {
                get; set;
            }

           [JsonProperty("lng")]
            public double Lng
            {
                get; set;
            }
        }
        public class Result
        {
           [JsonProperty("location")]
            public Location Location
            {
                get; set;
            }
        }
    }
}
