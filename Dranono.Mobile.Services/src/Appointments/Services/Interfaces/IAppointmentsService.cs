/*
 * Contract for appointment actions and lookups whose results arrive as GraphQL data wrapped in an
 * ApiResponse. Unlike the Refit interfaces around it, none of these methods carries a route
 * attribute.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.GraphQL;
using Refit;
using AppointmentsListResponse = Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse;

namespace Dranono.Mobile.Services.Appointments.Services.Interfaces
{
    /// <summary>
    /// The three list methods return the same AppointmentsListResponse data type and each take a
    /// cursor string.
    /// </summary>
    public interface IAppointmentsService
    {
	    Task<ApiResponse<GraphQLResponse<ConfirmAppointmentResponse.Data>>> ConfirmAppointment(int id);

	    /// <summary>
	    /// The reason comes from AppointmentCancellationReasonType, where values run from 1 to 6.
	    /// Comments is free text.
	    /// </summary>
	    Task<ApiResponse<GraphQLResponse<CancelAppointmentResponse.Data>>> CancelAppointment(int id, AppointmentCancellationReasonType reason, string comments);

	    /// <summary>
	    /// The appointment is picked by its int id, and newDate is the requested replacement time.
	    /// </summary>
	    Task<ApiResponse<GraphQLResponse<RescheduleAppointmentResponse.Data>>> RescheduleAppointment(int id, DateTime newDate);

	    Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetUpcomingAppointments(string cursor);

	    Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetRequestedAppointments(string cursor);

	    Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetHistoricAppointments(string cursor);

	    Task<ApiResponse<GraphQLResponse<AppointmentsDetailResponse.Data>>> GetAppointmentDetail(int id);

    }
}
