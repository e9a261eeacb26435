/*
 * Declares the GraphQL property queries: one property's details by id and the user's property
 * list, each wrapped in a GraphQL response envelope.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.GraphQL;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    public interface IPropertyGraphQLService
    {
        Task<ApiResponse<GraphQLResponse<Queries.MyPropertyDetailsResponse.Data>>> GetPropertyDetails(int propertyId);

        Task<ApiResponse<GraphQLResponse<Queries.MyPropertiesResponse.Data>>> GetPropertiesList();
    }
}
