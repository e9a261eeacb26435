/*
 * Serves in-memory demo messaging data. Each method builds the same GraphQL response shape that
 * the real service would return and wraps it in a Refit ApiResponse with an OK status, completed
 * at once through Task.FromResult. GetMessages and GetThreads read from ConversationDemoData.
 * SendMessage writes into that data through AddToThread, so later reads show the sent message. The
 * static counter and the demo data are shared by every instance, so state carries over between
 * instances and calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Messaging.Services.Demo.DemoData;
using Dranono.Mobile.Services.Messaging.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services.Queries;
using Dranono.Mobile.Services.Messaging.Services.Queries.MessagesResponse;
using Refit;
using Data = Dranono.Mobile.Services.Messaging.Services.Queries.MessagesResponse.Data;
using SendMessageResponse = Dranono.Mobile.Services.Messaging.Services.Queries.SendMessageResponse;
using ThreadListResponse = Dranono.Mobile.Services.Messaging.Services.Queries.ThreadListResponse;
using UpdateMessageResponse = Dranono.Mobile.Services.Messaging.Services.Queries.UpdateMessageResponse;

namespace Dranono.Mobile.Services.Messaging.Services.Demo
{
    public class MessagingDemoService : IMessagingService
    {
        /// <summary>
        /// Demo ids for sent messages start at 100; shared by every instance, as the threads that
        /// keep the messages are.
        /// </summary>
        private static int nextMessageId = 100;

        public Task<ApiResponse<GraphQLResponse<Data>>> GetMessages(string threadId, string cursor, GraphQLSortDirection sortDirection)
        {
            var edges = new List<Edge>();

            // The cursor and sortDirection arguments are never read, so the whole thread comes
            // back as one page. The threadId is looked up with no fallback, unlike AddToThread,
            // which checks with TryGetValue first.
            foreach (var node in ConversationDemoData.Messages[threadId])
            {
                // Every edge gets the same blank cursor, and the mapper copies it into the domain
                // model.
                edges.Add(new Edge() { Cursor = "", Node = node });
            }

            // AddToThread appends new messages at the end of the stored list, so reversing puts
            // the newest first. For example, stored [A, B, sent C] becomes edges [C, B, A]. Only
            // the new edges list is reversed, not the shared data.
            edges.Reverse();

            // Property Id is the constant 8 whatever the thread. Participants is left null.
            var graphQLResponse = new GraphQLResponse<Data>()
            {
                Data = new Data()
                {

                    User = new User()
                    {
                        Thread = new Thread()
                        {
                            Id = threadId,
                            Property = new MessagesResponse.Property()
                            {
                                Id = 8
                            },
                            Messages = new MessagesResponse.Messages()
                            {
                                PageInfo = new PageInfo()
                                {
                                    HasNextPage = false
                                },
                                Edges = edges
                            }
                        }
                    }
                }
            };

            // The same wrapping is used by every method here: a status 200 HttpResponseMessage
            // with a blank request attached, plus the built content.
            return Task.FromResult(new ApiResponse<GraphQLResponse<Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, graphQLResponse, null));
        }

        /// <summary>
        /// The cursor and propertyId arguments are ignored, so the full thread list is always
        /// returned on a single page.
        /// </summary>
        public Task<ApiResponse<GraphQLResponse<ThreadListResponse.Data>>> GetThreads(string cursor, int? propertyId = null)
        {
            // ThreadEdges is the shared demo list itself, not a copy, so a caller that changes it
            // changes the demo data. UserId reads AuthenticationHelper.LoggedInUser, so a
            // logged-in user must be set before this is called.
            var graphQLResponse = new GraphQLResponse<ThreadListResponse.Data>()
            {
                Data = new ThreadListResponse.Data()
                {
                    User = new ThreadListResponse.User()
                    {
                        Threads = new ThreadListResponse.Threads()
                        {
                            ThreadEdges = ConversationDemoData.Threads,
                            PageInfo = new ThreadListResponse.PageInfo()
                            {
                                HasNextPage = false,
                                HasPreviousPage = false,
                            }
                        },
                        UserId = AuthenticationHelper.LoggedInUser.Id
                    }
                }
            };

            return Task.FromResult(new ApiResponse<GraphQLResponse<ThreadListResponse.Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, graphQLResponse, null));
        }

        /// <summary>
        /// Each send gets the current counter value and then bumps it, e.g. 100, 101, 102. No
        /// ThreadId is returned; a message to a demo thread is stored in it.
        /// </summary>
        public Task<ApiResponse<GraphQLResponse<SendMessageResponse.Data>>> SendMessage(SendMessageInput input)
        {
            // This runs before the counter is bumped, so the stored message and the returned Id
            // carry the same number.
            AddToThread(input, nextMessageId);

            var graphQLResponse = new GraphQLResponse<SendMessageResponse.Data>()
            {
                Data = new SendMessageResponse.Data()
                {
                    SendMessage = new SendMessageResponse.SendMessage()
                    {
                        Id = nextMessageId
                    }
                }
            };

            // The bump comes after the response is built, so the response keeps the value that was
            // just used.
            nextMessageId++;

            return Task.FromResult(new ApiResponse<GraphQLResponse<SendMessageResponse.Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, graphQLResponse, null));
        }

        /// <summary>
        /// The message goes at the end of its thread's history and becomes the thread's latest
        /// message, so the thread and the thread list show it until the demo data are reset.
        /// </summary>
        private static void AddToThread(SendMessageInput input, int id)
        {
            // With a null or unknown ThreadId nothing is stored. SendMessage still returns an Id
            // and advances the counter.
            if (input.ThreadId == null || !ConversationDemoData.Messages.TryGetValue(input.ThreadId, out var messages))
                return;

            // First throws if nothing matches. So a thread found in Messages must also appear in
            // Threads, and both SenderId and RecipientId must be its participants.
            var thread = ConversationDemoData.Threads.First(x => x.Node.Id == input.ThreadId).Node;
            var sender = thread.Participants.First(x => x.UserId == input.SenderId).Contact;
            var recipient = thread.Participants.First(x => x.UserId == input.RecipientId).Contact;
            // One local timestamp is shared by both copies, so the history and the thread preview
            // show the same time.
            var date = DateTime.Now;

            // The history uses the MessagesResponse Contact type while participants hold
            // ThreadListResponse contacts. That is why the names are copied into new objects
            // rather than reused.
            messages.Add(new Node
            {
                Id = id,
                Date = date,
                Body = input.Body,
                Sender = new Sender { UserId = input.SenderId, Contact = new Contact { Forename = sender.Forename, Surname = sender.Surname } },
                Recipient = new Recipient { UserId = input.RecipientId, Contact = new Contact { Forename = recipient.Forename, Surname = recipient.Surname } }
            });
            // Nodes is replaced with a one-item list, so the thread list's preview holds only this
            // latest message. Its Sender reuses the participant's contact object. Read is left at
            // false.
            thread.Messages.Nodes = new List<ThreadListResponse.Node2>
            {
                new ThreadListResponse.Node2
                {
                    Id = id,
                    Date = date,
                    Body = input.Body,
                    Sender = new ThreadListResponse.Sender { UserId = input.SenderId, Contact = sender },
                    Recipient = new ThreadListResponse.Recipient { UserId = input.RecipientId }
                }
            };
        }

        /// <summary>
        /// Echoes input.Id back and changes no stored message.
        /// </summary>
        public Task<ApiResponse<GraphQLResponse<UpdateMessageResponse.Data>>> UpdateMessage(UpdateMessageInput input)
        {
            var graphQLResponse = new GraphQLResponse<UpdateMessageResponse.Data>()
            {
                Data = new UpdateMessageResponse.Data()
                {
                    UpdateMessage = new UpdateMessageResponse.UpdateMessage()
                    {
                        Id = input.Id
                    }
                }
            };

            nextMessageId++;

            return Task.FromResult(new ApiResponse<GraphQLResponse<UpdateMessageResponse.Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, graphQLResponse, null));
        }
    }
}
