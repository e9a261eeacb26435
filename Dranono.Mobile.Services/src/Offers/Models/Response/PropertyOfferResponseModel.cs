/*
 * A page of PropertyOfferModel entries with its paging metadata, under the keys offers and
 * pagingMetaData.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Offers.Models.Domain;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class PropertyOfferResponseModel
    {
        [JsonProperty("offers")]
        public IList<PropertyOfferModel> Offers { get; set; }
        [JsonProperty("pagingMetaData")]
        public PagingMetadataResponseModel PagingMetaData { get; set; }
    }
}
