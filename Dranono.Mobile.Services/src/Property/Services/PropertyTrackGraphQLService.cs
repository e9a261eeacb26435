/*
 * Reads and changes tracked properties over GraphQL. Each public method picks a .graphql file and
 * packs its arguments into an input object under a single variable name. It then passes the file
 * and the variables to the inherited GetRequest and ExecuteQuery and returns the typed
 * ApiResponse. Two private helpers turn the enums into the strings the inputs carry, and the
 * methods share no state between calls.
 */
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Queries;
using Refit;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel;
using TrackedPropertiesResponseModel = Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel;

#nullable enable

namespace Dranono.Mobile.Services.Property.Services
{
    public class PropertyTrackGraphQLService : BaseGraphQLService, IPropertyTrackGraphQLService
    {
        public PropertyTrackGraphQLService(IGraphQLService graphQLService, IEventTrackerService eventTrackerService) : base(graphQLService, eventTrackerService)
        {
        }

        /// <summary>
        /// With no arguments besides the track type, this asks for 50 items in the Next direction
        /// with a null cursor, which is placed in the input unchanged.
        /// </summary>
        public async Task<ApiResponse<GraphQLResponse<TrackedPropertiesResponseModel.Data>>> GetTrackedProperties(PropertyTrackType trackType, string? cursor = null, int limit = 50, PaginationDirection page = PaginationDirection.Next)
        {
            var fileName = "TrackedProperties.graphql";

            var input = new TrackedPropertiesInput()
            {
                TrackType = TranslateTrackType(trackType),
                Cursor = cursor,
                Limit = limit,
                Page = TranslatePagination(page)
            };

            var request = GetRequest(fileName, new System.Collections.Generic.Dictionary<string, object>
            {
                {"trackedPropertiesInput", input }
            });

            return await ExecuteQuery<TrackedPropertiesResponseModel.Data>(fileName, request);
        }

        /// <summary>
        /// SaveProperty and RemoveProperty build the same TrackPropertyInput under the same
        /// variable name and differ only in the query file, so a change to the input shape must be
        /// made in both.
        /// </summary>
        public async Task<ApiResponse<GraphQLResponse<Data>>> SaveProperty(TrackedPropertiesResponseModel.PropertyTrackType trackType, int propertyId)
        {
            var fileName = "RegisterTrackedProperty.graphql";
            var input = new TrackPropertyInput()
            {
                TrackType = TranslateTrackType(trackType),
                PropertyId = propertyId
            };

            var request = GetRequest(fileName, new System.Collections.Generic.Dictionary<string, object>
            {
                {"trackPropertyInput", input}
            });

            return await ExecuteQuery<Data>(fileName, request);
        }

        public async Task<ApiResponse<GraphQLResponse<Data>>> RemoveProperty(TrackedPropertiesResponseModel.PropertyTrackType trackType, int propertyId)
        {
            var fileName = "WithdrawTrackedProperty.graphql";
            var input = new TrackPropertyInput()
            {
                TrackType = TranslateTrackType(trackType),
                PropertyId = propertyId
            };

            var request = GetRequest(fileName, new System.Collections.Generic.Dictionary<string, object>
            {
                {"trackPropertyInput", input}
            });

            return await ExecuteQuery<Data>(fileName, request);
        }

        /// <summary>
        /// Tracked and NoteOfInterest map to their own names, while All and any other value give
        /// null. For example, All yields TrackType = null in the input.
        /// </summary>
        private string? TranslateTrackType(PropertyTrackType trackType)
        {
            switch (trackType)
            {
                case PropertyTrackType.Tracked:
                    return "Tracked";
                case PropertyTrackType.NoteOfInterest:
                    return "NoteOfInterest";
                case PropertyTrackType.All:
                default:
                    return null;

            }
        }

        /// <summary>
        /// Previous maps to "PREVIOUS", while Next and any unlisted value both give "NEXT", so an
        /// unknown direction pages forward instead of failing.
        /// </summary>
        private string TranslatePagination(PaginationDirection page)
        {
            switch (page)
            {
                case PaginationDirection.Next:
                    return "NEXT";
                case PaginationDirection.Previous:
                    return "PREVIOUS";
                default:
                    return "NEXT";
            }
        }
    }
}
