/*
 * Base for services that load GraphQL query text from resources embedded in this assembly and send
 * it through the injected IGraphQLService using the user-task gateway options. Any GraphQL errors
 * in the response are reported as tracking events. Subclasses build a request with GetRequest and
 * pass it to ExecuteQuery along with the same query file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Common.Services
{
    public abstract class BaseGraphQLService
    {
        protected readonly IGraphQLService _graphQLService;

        private readonly IEventTrackerService _eventTrackerService;

        protected BaseGraphQLService(IGraphQLService graphQLService, IEventTrackerService eventTrackerService)
        {
            _graphQLService = graphQLService;
            _eventTrackerService = eventTrackerService;
        }

        protected GraphQLRequest GetRequest(string queryFile)
        {
            return GetRequest(queryFile, new Dictionary<string, object>());
        }

        protected GraphQLRequest GetRequest(string queryFile, Dictionary<string, object> variables)
        {
            
            var query = "";
            
            Assembly assembly = Assembly.GetExecutingAssembly();
            
            // Matches by suffix, so "Tasks.graphql" matches a resource named
            // "Some.Namespace.Tasks.graphql". Single throws when no resource matches or when more
            // than one does.
            var resourceName = assembly.GetManifestResourceNames()
                .Single(str => str.EndsWith("." + queryFile));
            
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (var streamReader = new StreamReader(stream)) {
                query = streamReader.ReadToEnd();
            }

            var graphQLRequest = new GraphQLRequest {Query = query, Variables = variables};

            return graphQLRequest;
        }

        protected async Task<ApiResponse<GraphQLResponse<T>>> ExecuteQuery<T>(string queryFile, GraphQLRequest request)
        {
            var gatewayJson = GraphQLGatewayOptionsHelper.UserTaskJson;

            var response = await _graphQLService.ExecuteQuery<GraphQLResponse<T>>(gatewayJson, request);

            // Errors are only reported here, and the response is returned unchanged, so the caller
            // still sees Content.Errors and the status.
            if (response?.Content?.Errors?.Any() == true)
            {
                TrackResponseErrors(queryFile, response.Content.Errors);
            }

            return response;
        }

        private void TrackResponseErrors<T>(string queryFile, List<GraphQLResponse<T>.Error> errors)
        {
            // Raises one GraphQLError event per error, and each event names the query file that
            // produced it.
            foreach (var error in errors)
            {
                var extraData = new Dictionary<string, string>();
                extraData.Add("QueryFile", queryFile);
                extraData.Add("Message", error.Message);
                // A missing status code interpolates to an empty string, the same as the empty
                // defaults used for the other extension fields.
                extraData.Add("ExtensionHttpStatusCode", $"{error.Extensions?.HttpStatusCode}" ?? "");
                extraData.Add("ExtensionCode", error.Extensions?.Code ?? "");
                extraData.Add("ExtensionMessage", error.Extensions?.Message ?? "");

                _eventTrackerService.TrackEvent("GraphQLError", extraData);
            }
        }

        protected string GetSortDirection(GraphQLSortDirection direction)
        {
            switch (direction)
            {
                case GraphQLSortDirection.Ascending:
                    return "ASC";
                
                case GraphQLSortDirection.Descending:
                    return "DESC";
                
                // Any value other than the two handled members throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction));
            }
        }
    }
}
