/*
 * Adds sort field and order as strings, plus optional page number and size, to the inherited
 * location criteria.
 */
namespace Dranono.Mobile.Services.PropertySearch.Models.Query
{
    public class SearchQuery : SearchLocationQuery
    {
        public string SortBy { get; set; }
        public string SortOrder { get; set; }
        public int? Page { get; set; }
        public int? PageSize { get; set; }
    }
}
