/*
 * Wraps the appointment queries and mutations as typed async calls. Each call fills an input
 * object, puts it in a one-entry variables dictionary, turns that into a GraphQLRequest with the
 * inherited GetRequest, and passes the same endpoint name and that request to the inherited
 * ExecuteQuery. The endpoint is a .graphql file name, and the three list calls share one file,
 * differing only in the Category and SortDirection they send. This class holds no fields of its
 * own. Cancellation is the only call that converts an argument, using TranslateReason to turn the
 * enum into the string placed in the request.
 */
using Dranono.Mobile.Services.Common.GraphQL;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Refit;
using AppointmentsListResponse = Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse;

namespace Dranono.Mobile.Services.Appointments.Services
{
    public class AppointmentsGraphQLService : Common.Services.BaseGraphQLService, IAppointmentsService
    {
        /// <summary>
        /// Both dependencies go straight to the base class; this class stores nothing itself.
        /// </summary>
        public AppointmentsGraphQLService(IGraphQLService graphQLService, IEventTrackerService eventTrackerService) : base(graphQLService, eventTrackerService) { }

        public async Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetUpcomingAppointments(string cursor)
        {
            // Upcoming list: Category "Upcoming" with ascending sort. The cursor is placed in the
            // input unchanged, so a null or empty cursor is sent as given; nothing here checks it.
            const string endpoint = "AppointmentsList.graphql";

            GraphQLRequest request = GetRequest(endpoint, new Dictionary<string, object>
            {
                {"appointmentsInput", new AppointmentsListInput
                    {
                        Category     = "Upcoming",
                        SortDirection= "ASC",
                        Cursor       = cursor
                    }
                }
            });

            return await ExecuteQuery<AppointmentsListResponse.Data>(endpoint, request);
        }

        public async Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetHistoricAppointments(string cursor)
        {
            // This uses the same query file and variable key as GetUpcomingAppointments, differing
            // only in Category "Archived" and descending sort, so a change to the list input shape
            // affects all three list calls.
            const string endpoint = "AppointmentsList.graphql";

            GraphQLRequest request = GetRequest(endpoint, new Dictionary<string, object>
            {
                {"appointmentsInput", new AppointmentsListInput
                    {
                        Category     = "Archived",
                        SortDirection= "DESC",
                        Cursor       = cursor
                    }
                }
            });

            return await ExecuteQuery<AppointmentsListResponse.Data>(endpoint, request);
        }
        public async Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetRequestedAppointments(string cursor)
        {
            // Requested list: Category "Requested" with ascending sort, the same direction as the
            // upcoming list.
            const string endpoint = "AppointmentsList.graphql";

            GraphQLRequest request = GetRequest(endpoint, new Dictionary<string, object>
            {
                {"appointmentsInput", new AppointmentsListInput
                    {
                        Category     = "Requested",
                        SortDirection= "ASC",
                        Cursor       = cursor
                    }
                }
            });

            return await ExecuteQuery<AppointmentsListResponse.Data>(endpoint, request);
        }

        public async Task<ApiResponse<GraphQLResponse<AppointmentsDetailResponse.Data>>> GetAppointmentDetail(int id)
        {
            const string endpoint = "AppointmentDetail.graphql";

            // The variable key here is the singular appointmentInput, not the list calls'
            // appointmentsInput. Each method uses its own key, so keys are not interchangeable
            // between methods.
            GraphQLRequest request = GetRequest(endpoint, new Dictionary<string, object>
            {
                {"appointmentInput", new AppointmentsDetailInput
                    {
                        Id = id
                    }
                }
            });

            return await ExecuteQuery<AppointmentsDetailResponse.Data>(endpoint, request);
        }

        public async Task<ApiResponse<GraphQLResponse<ConfirmAppointmentResponse.Data>>> ConfirmAppointment(int id)
        {
            const string endpoint = "ConfirmAppointment.graphql";

            GraphQLRequest request = GetRequest(endpoint, new Dictionary<string, object>
            {
                {"confirmAppointmentInput", new ConfirmAppointmentInput
                    {
                        Id               = id
                    }
                }
            });

            return await ExecuteQuery<ConfirmAppointmentResponse.Data>(endpoint, request);
        }

        public async Task<ApiResponse<GraphQLResponse<CancelAppointmentResponse.Data>>> CancelAppointment(int id, AppointmentCancellationReasonType reason, string comments)
        {
            const string endpoint = "CancelAppointment.graphql";

            // TranslateReason runs while the input object is built, before GetRequest is called,
            // so an unmapped reason throws here and ExecuteQuery is never reached.
            GraphQLRequest request = GetRequest(endpoint, new Dictionary<string, object>
            {
                {"cancelAppointmentInput", new CancelAppointmentInput
                    {
                        Id = id,
                        Reason = TranslateReason(reason),
                        Comments = comments
                    }
                }
            });

            return await ExecuteQuery<CancelAppointmentResponse.Data>(endpoint, request);
        }

        public async Task<ApiResponse<GraphQLResponse<RescheduleAppointmentResponse.Data>>> RescheduleAppointment(int id, DateTime newDate)
        {
            const string endpoint = "RescheduleAppointment.graphql";

            // newDate goes into the input as the DateTime it arrives as; this method does no
            // time-zone or format conversion.
            GraphQLRequest request = GetRequest(endpoint, new Dictionary<string, object>
            {
                {"rescheduleAppointmentInput", new RescheduleAppointmentInput
                    {
                        Id       = id,
                        NewDate  = newDate
                    }
                }
            });

            return await ExecuteQuery<RescheduleAppointmentResponse.Data>(endpoint, request);
        }
        
        /// <summary>
        /// Maps each cancellation reason to the string carried in the request. Five results repeat
        /// the enum member name, but ListingWithAnotherAgent becomes "AnotherAgent". Example:
        /// Reschedule yields "Reschedule", while ListingWithAnotherAgent yields "AnotherAgent".
        /// </summary>
        private string TranslateReason(AppointmentCancellationReasonType reason)
        {
            switch (reason)
            {
                case AppointmentCancellationReasonType.BookedInError:
                    return "BookedInError";
                case AppointmentCancellationReasonType.DifferentTypeOfValuation:
                    return "DifferentTypeOfValuation";
                case AppointmentCancellationReasonType.ListingWithAnotherAgent:
                    return "AnotherAgent";
                case AppointmentCancellationReasonType.NoLongerInterested:
                    return "NoLongerInterested";
                case AppointmentCancellationReasonType.Other:
                    return "Other";
                case AppointmentCancellationReasonType.Reschedule:
                    return "Reschedule";
                // Any value outside the six cases throws ArgumentOutOfRangeException naming the
                // reason parameter. This includes an integer cast to the enum and any member that
                // has no case here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(reason));
            }
        }
    }
}
