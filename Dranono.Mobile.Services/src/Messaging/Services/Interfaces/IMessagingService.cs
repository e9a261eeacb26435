/*
 * Messaging over GraphQL. It lists threads and messages page by page using cursors, and it sends
 * or updates a message from an input object. Each result is a GraphQL response wrapped in a Refit
 * ApiResponse.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Messaging.Services.Queries;
using Refit;
using ThreadListResponse = Dranono.Mobile.Services.Messaging.Services.Queries.ThreadListResponse;
using SendMessageResponse = Dranono.Mobile.Services.Messaging.Services.Queries.SendMessageResponse;
using UpdateMessageResponse = Dranono.Mobile.Services.Messaging.Services.Queries.UpdateMessageResponse;

namespace Dranono.Mobile.Services.Messaging.Services.Interfaces
{
    public interface IMessagingService
    {
        Task<ApiResponse<GraphQLResponse<ThreadListResponse.Data>>> GetThreads(string cursor, int? propertyId = null);
        Task<ApiResponse<GraphQLResponse<MessagesResponse.Data>>> GetMessages(string threadId, string cursor, GraphQLSortDirection sortDirection);
        Task<ApiResponse<GraphQLResponse<SendMessageResponse.Data>>> SendMessage(SendMessageInput input);
        Task<ApiResponse<GraphQLResponse<UpdateMessageResponse.Data>>> UpdateMessage(UpdateMessageInput input);
    }
}
