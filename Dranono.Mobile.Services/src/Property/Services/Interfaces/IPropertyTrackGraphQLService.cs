/*
 * Cursor-paged GraphQL access to saved properties: it fetches a page of one track type and saves
 * or removes a single property, and all three calls return the same Data shape. A first page
 * passes a null cursor, and the defaults ask for 50 items moving Next.
 */
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    public interface IPropertyTrackGraphQLService
    {
        /// <summary>
        /// PropertyTracked and Watching share Tracked's value, so passing either behaves exactly as
        /// Tracked here.
        /// </summary>
        Task<ApiResponse<GraphQLResponse<Data>>> GetTrackedProperties(PropertyTrackType trackType, string cursor = null, int limit = 50, PaginationDirection page = PaginationDirection.Next);

        Task<ApiResponse<GraphQLResponse<Data>>> SaveProperty(PropertyTrackType trackType, int propertyId);

        Task<ApiResponse<GraphQLResponse<Data>>> RemoveProperty(PropertyTrackType trackType, int propertyId);
    }
}
