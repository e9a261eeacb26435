/*
 * Implements the property GraphQL service interface by building canned Refit ApiResponse objects
 * that wrap GraphQL payloads. Each public method awaits a completed task, then calls a private
 * builder with HttpStatusCode.OK. The builder pairs an HttpResponseMessage with a nested Data,
 * User and Property object graph and passes no error. No state is kept between calls, so every
 * call builds new objects, and both payloads use property id 583154 and user id 10.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Queries;
using Refit;

namespace Dranono.Mobile.Services.Demo
{
    /// <summary>
    /// Returns fixed data with no network call, for demo use of the property screens.
    /// </summary>
    public class PropertyGraphQLDemoService : IPropertyGraphQLService
    {
        /// <summary>
        /// Returns a one-node property list; nothing is read from parameters or fields, so repeated
        /// calls give equal but separate objects.
        /// </summary>
        public async Task<ApiResponse<GraphQLResponse<MyPropertiesResponse.Data>>> GetPropertiesList()
        {
            // Keeps the async signature of the interface while completing synchronously.
            await Task.CompletedTask;
            return GetPropertiesListResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// The propertyId is ignored; every request returns the same property.
        /// </summary>
        public async Task<ApiResponse<GraphQLResponse<MyPropertyDetailsResponse.Data>>> GetPropertyDetails(int propertyId)
        {
            // Same completed-task pattern as GetPropertiesList, so callers can await both methods
            // the same way.
            await Task.CompletedTask;
            return GetLivePropertyDetailsResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// The builder takes a status code, but callers here always pass OK.
        /// </summary>
        private ApiResponse<GraphQLResponse<MyPropertyDetailsResponse.Data>> GetLivePropertyDetailsResponse(HttpStatusCode statusCode)
        {
            // Attaching an empty request message means RequestMessage on the wrapped response is
            // an object rather than null for anything that reads it.
            var response = new HttpResponseMessage(statusCode) { RequestMessage = new HttpRequestMessage() };
            // Only the listed members are set; any other property members keep their default
            // values. Of the three expert phones, exactly one, the second, has Primary set to
            // true.
            var graphQLResponse = new GraphQLResponse<MyPropertyDetailsResponse.Data>
            {
                Data = new MyPropertyDetailsResponse.Data
                {
                    User = new MyPropertyDetailsResponse.User
                    {
                        Property = new MyPropertyDetailsResponse.Property
                        {
                            Id = 583154,
                            ComingSoon = false,
                            DaysOnMarket = 65,
                            Expert = new MyPropertyDetailsResponse.Expert
                            {
                                UserId = 10,
                                Contact = new MyPropertyDetailsResponse.Contact
                                {
                                    Forename = "Elle",
                                    Surname = "Expert"
                                },
                                Phones = new List<MyPropertyDetailsResponse.Phone>
                                {
                                    new MyPropertyDetailsResponse.Phone{ Number = "0121 4960000", Primary = false },
                                    new MyPropertyDetailsResponse.Phone{ Number = "07700900123", Primary = true },
                                    new MyPropertyDetailsResponse.Phone{ Number = "08000000000", Primary = false }
                                }
                            }
                        }
                    }
                }
            };

            // A null error marks the response as successful.
            return new ApiResponse<GraphQLResponse<MyPropertyDetailsResponse.Data>>(response, graphQLResponse, null);
        }

        /// <summary>
        /// Mirrors GetLivePropertyDetailsResponse with the same status-code parameter, which
        /// GetPropertiesList passes as OK.
        /// </summary>
        private ApiResponse<GraphQLResponse<MyPropertiesResponse.Data>> GetPropertiesListResponse(HttpStatusCode statusCode)
        {
            // Built the same way as in the details builder, so both methods return responses
            // shaped alike apart from their payload type.
            var response = new HttpResponseMessage(statusCode) { RequestMessage = new HttpRequestMessage() };

            // The Nodes list has a single entry, so anything iterating the list sees one property.
            var graphQLResponse = new GraphQLResponse<MyPropertiesResponse.Data>
            {
                Data = new MyPropertiesResponse.Data
                {
                    User = new MyPropertiesResponse.User
                    {
                        Properties = new MyPropertiesResponse.Properties
                        {
                            Nodes = new List<MyPropertiesResponse.Property>
                            {
                                new MyPropertiesResponse.Property
                                {
                                    // Same id and owner user id as the details response, so moving
                                    // from the list to the details view stays consistent.
                                    Id = 583154,
                                    Owner = new MyPropertiesResponse.Owner
                                    {
                                        UserId = 10
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // Pairs the HTTP message with the payload as the content, with a null error as in the
            // details builder.
            return new ApiResponse<GraphQLResponse<MyPropertiesResponse.Data>>(response, graphQLResponse, null);
        }
    }
}
