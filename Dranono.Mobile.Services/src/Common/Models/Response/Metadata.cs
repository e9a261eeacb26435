/*
 * Paging details for a result set: page count, page number, page size and item total.
 */
namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class Metadata
    {
        public int PageCount { get; set; }

        public int TotalItemCount { get; set; }

        public int PageNumber { get; set; }

        public int PageSize { get; set; }
    }
}
