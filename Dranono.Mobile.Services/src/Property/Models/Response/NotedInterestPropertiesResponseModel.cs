/*
 * Maps a JSON response with a list of tracked property search results under the
 * notedInterestProperties key, and a separate metadata object under its own key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.PropertySearch.Models.Response;


namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class NotedInterestPropertiesResponseModel
    {
        [JsonProperty("notedInterestProperties")]
        public IList<TrackedPropertySearchResponseModel> NotedInterestProperties { get; set; }

        [JsonProperty("notedInterestPropertiesMetaData")]
        public MetaDataResponseModel NotedInterestPropertiesMetaData { get; set; }
    }
}
