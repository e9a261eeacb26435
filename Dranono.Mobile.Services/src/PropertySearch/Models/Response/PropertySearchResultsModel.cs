/*
 * Maps one page of property search results: the property styles found, search metadata, the
 * matching properties and the query time.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Property.Models.Response;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.PropertySearch.Models.Response
{
    public class PropertySearchResultsModel
    {
        //Don't change these names in code, they are dictated by the API response 
        [JsonProperty("distinctPropertyStyles")]
        public List<PropertyStyle> DistinctPropertyStyles { get; set; }

        [JsonProperty("metaData")]
        public SearchResultMetaData MetaData { get; set; }

        /// <summary>
        /// Declared as an IList, which Json.NET fills with a List when deserializing.
        /// </summary>
        [JsonProperty("properties")]
        public IList<SearchPropertyResult> Properties { get; set; }

        [JsonProperty("queryTime")]
        public int QueryTime { get; set; }

        /// <summary>
        /// Each style arrives as a label and value pair, both kept as strings.
        /// </summary>
        public class PropertyStyle
        {
            [JsonProperty("label")]
            public string Label { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }
        }
    }
}
