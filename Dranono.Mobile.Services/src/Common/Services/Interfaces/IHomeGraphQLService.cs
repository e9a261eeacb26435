/*
 * Fetches home header data and startup data as GraphQL responses, each wrapped in a Refit
 * ApiResponse that carries the HTTP status.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.GraphQL;
using Refit;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IHomeGraphQLService
    {
        Task<ApiResponse<GraphQLResponse<Queries.HomeHeaderResponse.Data>>> GetAppointmentsData();
        Task<ApiResponse<GraphQLResponse<Queries.HomeStartupResponse.Data>>> GetHomePageData();
    }
}
