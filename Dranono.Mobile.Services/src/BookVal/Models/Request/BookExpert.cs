/*
 * Request body for booking an expert: the chosen start time and the property's address details,
 * each written under the name in its attribute.
 */
namespace Dranono.Mobile.Services.BookVal.Models.Request
{
    using Newtonsoft.Json;
    using System;

    public class BookExpert
    {
        [JsonProperty("startTime")]
        public DateTime StartTime { get; set; }
        [JsonProperty("property")]
        public Property Property { get; set; }
    }
}
