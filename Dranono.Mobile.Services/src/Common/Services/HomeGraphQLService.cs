/*
 * Runs two fixed GraphQL queries for the home screen. Each method builds a request from a named
 * query file with the base class's GetRequest, then passes the same name and request to
 * ExecuteQuery, and returns the Refit response unchanged.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Queries.HomeHeaderResponse;
using Dranono.Mobile.Services.Common.Services.Queries.HomeStartupResponse;
using Refit;

namespace Dranono.Mobile.Services.Common.Services
{
    public class HomeGraphQLService : BaseGraphQLService, IHomeGraphQLService
    {
        public HomeGraphQLService(IGraphQLService graphQLService, IEventTrackerService eventTrackerService) : base(graphQLService, eventTrackerService)
        {
        }

        /// <summary>
        /// This runs the header query, not an appointments-specific one. The generic argument picks
        /// the header Data type that the result is read as.
        /// </summary>
        public async Task<ApiResponse<GraphQLResponse<Queries.HomeHeaderResponse.Data>>> GetAppointmentsData()
        {
            string queryName = "HomeHeaderData.graphql";
            GraphQLRequest graphQLRequest = GetRequest(queryName);
            return await ExecuteQuery<Queries.HomeHeaderResponse.Data>(queryName, graphQLRequest);
        }

        /// <summary>
        /// This follows the same pattern with the startup query file and its own Data type.
        /// </summary>
        public async Task<ApiResponse<GraphQLResponse<Queries.HomeStartupResponse.Data>>> GetHomePageData()
        {
            string queryName = "HomeStartupData.graphql";
            GraphQLRequest graphQLRequest = GetRequest(queryName);
            return await ExecuteQuery<Queries.HomeStartupResponse.Data>(queryName, graphQLRequest);
        }
    }
}
