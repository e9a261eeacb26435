/*
 * Wraps a run of per-date performance entries, with flags saying whether more data exists before
 * or after it. Dates stays null if the JSON omits it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services
{
    public class AdvertPerformanceResponseModel
    {
        [JsonProperty("earlierDataAvailable")]
        public bool EarlierDataAvailable { get; set; }

        [JsonProperty("laterDataAvailable")]
        public bool LaterDataAvailable { get; set; }

        [JsonProperty("dates")]
        public IList<AdvertPerformanceDateResponseModel> Dates { get; set; }
    }
}
