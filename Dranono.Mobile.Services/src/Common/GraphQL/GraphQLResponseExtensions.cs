/*
 * Combines transport and GraphQL checks into one failure test for Refit responses.
 */
using Refit;

namespace Dranono.Mobile.Services.Common.GraphQL
{
    public static class GraphQLResponseExtensions
    {
        public static bool HasErrors<T>(this ApiResponse<GraphQLResponse<T>> response, string ignore = null)
        {
            // Short-circuit order keeps Content from being read when response is null; a non-2xx
            // status counts as failure even when content is present.
            return response == null 
                    || response.Content == null 
                    || !response.IsSuccessStatusCode 
                    || response.Content.CheckForGraphQLErrors(ignore);
        }
    }
}
