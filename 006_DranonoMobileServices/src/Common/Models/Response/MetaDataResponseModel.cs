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

        [JsonProperty("isLastPage")]
        public bool IsLastPage { get; set; }

        [JsonProperty("lastItemOnPage")]
        public int LastItemOnPage { get; set; }

        /// <summary>
        /// True whenever there is more than one page, even on the last page; it does not use
        /// PageNumber.
        /// </summary>
        public bool HasNextPage => PageCount > 1;
        public bool IsFirstPage => PageNumber == 1;
    }
}
