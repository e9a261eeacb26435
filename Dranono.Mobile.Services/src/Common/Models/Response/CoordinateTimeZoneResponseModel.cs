/*
 * Response holding the time zone name returned for a coordinate.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class CoordinateTimeZoneResponseModel
    {
        [JsonProperty("timeZone")]
        public string TimeZone { get; set; }
    }
}
