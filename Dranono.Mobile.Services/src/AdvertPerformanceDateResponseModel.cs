/*
 * Holds one day's advert performance counts, mapped by Newtonsoft.Json from camelCase keys. A key
 * missing from the JSON leaves zero or DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services
{
    public class AdvertPerformanceDateResponseModel
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("searches")]
        public int Searches { get; set; }

        [JsonProperty("views")]
        public int Views { get; set; }

        [JsonProperty("viewings")]
        public int Viewings { get; set; }
    }
}
