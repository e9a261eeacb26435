/*
 * Page number and size, serialized by Newtonsoft.Json as pageNumber and pageSize.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Models.Query.Interfaces
{
    public interface IPagedListQueryModel
    {
        [JsonProperty("pageNumber")]
        int PageNumber { get; set; }

        [JsonProperty("pageSize")]
        int PageSize { get; set; }
    }
}
