/*
 * Describes a place details response read by Newtonsoft: a status string and one Result carrying
 * the address split into components, the formatted address, a Geometry with a point and a viewport
 * box, and descriptive fields. Coordinate comes from the shared domain models, so the location and
 * both viewport corners use that type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.Google.Models.Response
{
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        /// <summary>
        /// Types has no JsonProperty, so Newtonsoft fills it by its default name match against the
        /// types key.
        /// </summary>
        public IList<string> Types { get; set; }
    }

    public class Viewport
    {
        [JsonProperty("northeast")]
        public Coordinate Northeast { get; set; }

        /// <summary>
        /// The JsonProperty attribute, not the lower-case property name, decides the JSON key read
        /// here.
        /// </summary>
        [JsonProperty("southwest")]
        public Coordinate southwest { get; set; }
    }

    public class Geometry
    {
        [JsonProperty("location")]
        public Coordinate Location { get; set; }

        [JsonProperty("viewport")]
        public Viewport Viewport { get; set; }
    }

    public class Result
    {
        [JsonProperty("address_components")]
        public IList<AddressComponent> AddressComponents { get; set; }

        [JsonProperty("adr_address")]
        public string AdrAddress { get; set; }

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("types")]
        public IList<string> Types { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// A non-nullable int, so a response without utc_offset leaves it at 0.
        /// </summary>
        [JsonProperty("utc_offset")]
        public int UtcOffset { get; set; }
    }

    public class PlacesPlaceDetailsResponseModel
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        /// <summary>
        /// Kept as the raw text from the response and not parsed into an enum.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
