/*
 * Body recording whether a booking was attended, serialized under the keys bookingId and attended.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Viewings.Models.Request.Viewings
{
    public class MarkAttendedRequestModel
    {
        [JsonProperty("bookingId")]
        public int BookingId { get; set; }

        [JsonProperty("attended")]
        public bool Attended { get; set; }
    }
}
