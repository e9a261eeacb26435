/*
 * Describes one autocomplete prediction read from JSON by Newtonsoft, with its text split into
 * main and secondary parts, plus a display address derived from the description.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Google.Models.Response
{
    public class AutocompleteItem
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("structured_formatting")]
        public StructuredFormatting StructuredFormatting { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }

        /// <summary>
        /// Removes every ", UK" from Description, so "1 High St, Leeds, UK" becomes "1 High St,
        /// Leeds"; a null Description gives null rather than throwing.
        /// </summary>
        public string Address => Description?.Replace(", UK", string.Empty);
    }

    public class StructuredFormatting
    {
        [JsonProperty("main_text")]
        public string MainText { get; set; }

        [JsonProperty("secondary_text")]
        public string SecondaryText { get; set; }
    }
}
