/*
 * Holds the paging fields that Json.NET fills from a server response by their camel-case names,
 * and derives first-page and next-page flags from PageNumber and PageCount.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    /// <summary>
    /// Paging details from the server.
    /// </summary>
    public class MetaDataResponseModel
    {
        [JsonProperty("pageCount")]
        public int PageCount { get; set; }

        [JsonProperty("totalItemCount")]
        public int TotalItemCount { get; set; }

        [JsonProperty("pageNumber")]
        public int PageNumber { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }

        [JsonProperty("hasPreviousPage")]
        public bool HasPreviousPage { get; set; }

        /// <summary>
        /// Kept as sent by the server; HasNextPage is worked out from the page numbers instead.
        /// </summary>
        [JsonProperty("isLastPage")]
        public bool IsLastPage { get; set; }

        [JsonProperty("lastItemOnPage")]
        public int LastItemOnPage { get; set; }

        /// <summary>
        /// True when PageNumber is before the last page.
        /// </summary>
        public bool HasNextPage => PageNumber < PageCount;
        /// <summary>
        /// Pages count from one: PageNumber 1 gives true, PageNumber 0 gives false.
        /// </summary>
        public bool IsFirstPage => PageNumber == 1;
    }
}
