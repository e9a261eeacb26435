/*
 * Paging details from a response, with derived flags for moving between pages; PageNumber is
 * treated as one-based.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class PagingMetadataResponseModel
    {
        [JsonProperty("pageCount")]
        public int PageCount { get; set; }
        /// <summary>
        /// True while pages remain: page 2 of 3 gives true, and page 3 of 3 gives false.
        /// </summary>
        public bool HasNextPage => PageNumber < PageCount;

        [JsonProperty("pageNumber")]
        public int PageNumber { get; set; }
        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
        [JsonProperty("totalItemCount")]
        public int TotalItemCount { get; set; }
        public bool HasPreviousPage => PageNumber > 1;
        public bool IsLastPage => PageCount == PageNumber;
        public bool IsFirstPage => PageNumber == 1;
    }
}
