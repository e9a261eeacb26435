/*
 * Request body for booking a valuation; only the expert and user details are serialised, and
 * LocationGroupId never enters the JSON.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.BookVal.Models.Request
{
    public class BookValuationRequestModel
    {
        [JsonProperty("bookExpert")]
        public BookExpert BookExpert { get; set; }

        [JsonProperty("userDetails")]
        public UserDetails UserDetails { get; set; }

        [JsonIgnore]
        public int LocationGroupId { get; set; }
    }
}
