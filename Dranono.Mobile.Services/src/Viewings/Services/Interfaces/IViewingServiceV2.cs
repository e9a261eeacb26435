/*
 * Refit contract for the v2 viewing endpoints, which address viewings by appointment Guid, plus
 * listing-level viewing parameters and availability selection. Every method takes an options
 * string sent as the Options header and wraps its result in ApiResponse.
 */
using System;
using System.Threading.Tasks;
using ELDALIA.Availability.Contract;
using ELDALIA.Viewing.Contract.Internal.Commands;
using ELDALIA.Viewing.Contract.Public.ViewModels;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Viewings.Enums;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingServiceV2 : IHttpClient
    {
        /// <summary>
        /// status, pageIndex and pageSize are substituted into the query string.
        /// </summary>
        [Get("/v2/list?status={status}&pageIndex={pageIndex}&pageSize={pageSize}")]
        Task<ApiResponse<Page>> GetViewingV2ListByCategory([Header("Options")] string options, RequestViewingStatus status, int pageIndex, int pageSize);

        [Get("/v2/information/{appointmentRef}")]
        Task<ApiResponse<ViewingV1>> GetSingleViewingV2([Header("Options")] string options, Guid appointmentRef);

        [Put("/v2/cancel/{id}")]
        Task<ApiResponse<string>> CancelViewing([Header("Options")] string options, Guid id);

        [Put("/v2/accept/{id}")]
        Task<ApiResponse<string>> ConfirmViewing([Header("Options")] string options, Guid id);

        /// <summary>
        /// The Guid goes into the path and the reschedule command is serialised as the JSON body.
        /// MarkViewingAttendance follows the same pattern.
        /// </summary>
        [Put("/v2/reschedule/{id}")]
        Task<ApiResponse<string>> RescheduleViewing([Header("Options")] string options, Guid id, [Body] RescheduleViewingV1 rescheduleRequest);

        [Put("/v2/attendance/{id}")]
        Task<ApiResponse<string>> MarkViewingAttendance([Header("Options")] string options, Guid id, [Body] MarkViewingAttendedV1 attendanceRequest);
        
        [Get("/v2/parameters/{listingId}")]
        Task<ApiResponse<ViewingParametersV1>> GetAVStatus([Header("Options")] string options, string listingId);

        /// <summary>
        /// Uses the same request and response types as IViewingAvailabilityService, but posts to
        /// /select without the v1 prefix, resolved against this client's base URL.
        /// </summary>
        [Post("/select")]
        Task<ApiResponse<SelectTimePeriodViewModelV1>> GetViewingAvailability([Header("Options")] string options, [Body] SelectTimeRequestV1 request);
    }
}
