/*
 * Carries a settable page number and page size that satisfy IPagedListQueryModel for paged list
 * queries.
 */
using Dranono.Mobile.Services.Common.Models.Query.Interfaces;

namespace Dranono.Mobile.Services.Common.Models.Query
{
    public class PagedListQueryModel : IPagedListQueryModel
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
