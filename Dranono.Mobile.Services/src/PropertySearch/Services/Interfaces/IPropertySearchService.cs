/*
 * Runs a property search as one GET. The query model has no Body attribute and no route slot, so
 * Refit spreads its properties into the query string.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.PropertySearch.Models.Query;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.PropertySearch.Services.Interfaces
{
    public interface IPropertySearchService
    {
        [Get("/api/search")]
        Task<ApiResponse<PropertySearchResultsModel>> SearchProperties(
            [Header("PbRequestOptionsHeader")] string options, PropertySearchQueryModel query);
    }
}
