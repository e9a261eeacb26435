/*
 * Wraps four messaging operations as GraphQL calls on the shared base class: listing threads,
 * fetching a thread's messages, sending a message and updating one. Each method follows the same
 * path. It names a query file, wraps its inputs in a variables dictionary and passes both to
 * GetRequest. It then hands the same filename and the built request to ExecuteQuery, typed to that
 * operation's response Data. The class keeps no fields of its own.
 */
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;
using ThreadListResponse = Dranono.Mobile.Services.Messaging.Services.Queries.ThreadListResponse;
using SendMessageResponse = Dranono.Mobile.Services.Messaging.Services.Queries.SendMessageResponse;
using UpdateMessageResponse = Dranono.Mobile.Services.Messaging.Services.Queries.UpdateMessageResponse;

namespace Dranono.Mobile.Services.Messaging.Services
{
    /// <summary>
    /// Each operation pairs one named query file with one response Data type, and the dictionary
    /// keys must match the variable names declared in that file.
    /// </summary>
    public class MessagingGraphQLService : BaseGraphQLService, IMessagingService
    {
        /// <summary>
        /// Adds nothing beyond the base: both dependencies go straight to BaseGraphQLService.
        /// </summary>
        public MessagingGraphQLService(IGraphQLService graphQLService, IEventTrackerService eventTrackerService) : base(graphQLService, eventTrackerService)
        {
        }

        /// <summary>
        /// propertyId defaults to null, so callers that omit it send a ThreadsInput with no
        /// property set.
        /// </summary>
        public async Task<Refit.ApiResponse<Common.GraphQL.GraphQLResponse<ThreadListResponse.Data>>> GetThreads(string cursor, int? propertyId = null)
        {
            // The filename is needed twice, once to build the request and once to run it, so one
            // local keeps the two calls on the same file.
            var filename = "ThreadList.graphql";
            // Cursor and PropertyId travel together in one ThreadsInput under the single key
            // threadsInput; for example, GetThreads(null) sends a null Cursor and a null
            // PropertyId.
            var graphqlRequest = GetRequest(filename, new Dictionary<string, object> {
                {
                    "threadsInput", new ThreadsInput
                    {
                        Cursor = cursor,
                        PropertyId = propertyId
                    }
                }
            });
            return await ExecuteQuery<ThreadListResponse.Data>(filename, graphqlRequest);
        }

        public async Task<Refit.ApiResponse<Common.GraphQL.GraphQLResponse<MessagesResponse.Data>>> GetMessages(string threadId, string cursor, GraphQLSortDirection sortDirection)
        {
            var filename = "Messages.graphql";

            var thread = new ThreadInput
            {
                Id = threadId
            };

            // SortDirection holds whatever GetSortDirection returns for the caller's enum value,
            // not the argument itself.
            var message = new MessageInput
            {
                Cursor = cursor,
                SortDirection = GetSortDirection(sortDirection)
            };

            // Both inputs go in one request under the keys "threadInput" and "messageInput", so
            // renaming either key without changing Messages.graphql breaks the request.
            var graphqlRequest = GetRequest(filename, new Dictionary<string, object> { { "threadInput", thread }, { "messageInput", message } });
            return await ExecuteQuery<MessagesResponse.Data>(filename, graphqlRequest);
        }

        public async Task<Refit.ApiResponse<Common.GraphQL.GraphQLResponse<SendMessageResponse.Data>>> SendMessage(SendMessageInput input)
        {
            var filename = "SendMessage.graphql";
            // The caller's input object goes into the variables as is under sendMessageInput, with
            // no checks made here.
            var graphqlRequest = GetRequest(filename, new Dictionary<string, object> { { "sendMessageInput", input } });
            return await ExecuteQuery<SendMessageResponse.Data>(filename, graphqlRequest);
        }

        /// <summary>
        /// Same path as SendMessage, but with UpdateMessage.graphql, the updateMessageInput key and
        /// UpdateMessageResponse.Data.
        /// </summary>
        public async Task<Refit.ApiResponse<Common.GraphQL.GraphQLResponse<UpdateMessageResponse.Data>>> UpdateMessage(UpdateMessageInput input)
        {
            var filename = "UpdateMessage.graphql";
            var graphqlRequest = GetRequest(filename, new Dictionary<string, object> { { "updateMessageInput", input } });
            return await ExecuteQuery<UpdateMessageResponse.Data>(filename, graphqlRequest);
        }
    }
}
