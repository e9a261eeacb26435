/*
 * Fetches property data through GraphQL. Each method names a .graphql query file and builds a
 * request from that file and an optional variables dictionary with the inherited GetRequest. It
 * then runs the request with ExecuteQuery, typed to the matching response Data model.
 */
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Queries;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Property.Services
{
    public class PropertyGraphQLService : BaseGraphQLService, IPropertyGraphQLService
    {
        public PropertyGraphQLService(IGraphQLService graphQLService, IEventTrackerService eventTrackerService) : base(graphQLService, eventTrackerService)
        {
        }

        public async Task<ApiResponse<GraphQLResponse<MyPropertyDetailsResponse.Data>>> GetPropertyDetails(int propertyId)
        {
            // The same file name goes to both GetRequest and ExecuteQuery, so both uses must
            // change together if the query file is renamed.
            var fileName = "MyPropertyDetailsQuery.graphql";

            var request = GetRequest(fileName, new System.Collections.Generic.Dictionary<string, object>
            {
                {"propertyInput", new PropertyInput{ Id = propertyId } }
            });

            return await ExecuteQuery<MyPropertyDetailsResponse.Data>(fileName, request);
        }

        public async Task<ApiResponse<GraphQLResponse<MyPropertiesResponse.Data>>> GetPropertiesList()
        {
            var fileName = "MyPropertiesQuery.graphql";

            // This query takes no variables, so null is passed in place of a dictionary.
            var request = GetRequest(fileName, null);

            return await ExecuteQuery<MyPropertiesResponse.Data>(fileName, request);
        }
    }
}
