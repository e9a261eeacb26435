/*
 * Refit contract for the Guid-keyed v2 viewing flow, built on the shared viewing and availability
 * contract types. It pages viewings by status and reads one by appointment reference. It cancels,
 * confirms or reschedules a viewing and marks attendance. It also reads a listing's viewing
 * parameters and availability. Every call sends the options header.
 */
using ELDALIA.Availability.Contract;
using ELDALIA.Viewing.Contract.Internal.Commands;
using ELDALIA.Viewing.Contract.Public.ViewModels;
using Dranono.Mobile.Services.Viewings.Enums;
using Refit;
using System;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingServiceV2
    {
        /// <summary>
        /// Paging here starts at pageIndex 0, unlike the v1 list, whose pageNumber starts at 1; the
        /// status is written as the viewingStatus query value.
        /// </summary>
        [Get("/api/v2/viewings?viewingStatus={status}&pageIndex={pageIndex}&pageSize={pageSize}")]
        Task<ApiResponse<Page>> GetViewingV2ListByCategory([Header("PbRequestOptionsHeader")] string options,
            RequestViewingStatus status, int pageIndex = 0, int pageSize = 20);

        /// <summary>
        /// Same path as the list call, told apart only by the appointmentRef query parameter.
        /// </summary>
        [Get("/api/v2/viewings?appointmentRef={appointmentRef}")]
        Task<ApiResponse<ViewingV1>> GetSingleViewingV2(
            [Header("PbRequestOptionsHeader")] string options, Guid appointmentRef);

        [Post("/api/v2/viewings/{id}/cancel")]
        Task<ApiResponse<string>> CancelViewing(
            [Header("PbRequestOptionsHeader")] string options,
            Guid id
            );

        [Post("/api/v2/viewings/{id}/confirm")]
        Task<ApiResponse<string>> ConfirmViewing(
            [Header("PbRequestOptionsHeader")] string options,
            Guid id
        );

        /// <summary>
        /// The id goes in the route and the reschedule details in the body; attendance below
        /// follows the same split.
        /// </summary>
        [Post("/api/v2/viewings/{id}/reschedule")]
        Task<ApiResponse<string>> RescheduleViewing(
            [Header("PbRequestOptionsHeader")] string options,
            Guid id,
            [Body] RescheduleViewingV1 rescheduleRequest
        );

        [Post("/api/v2/viewings/{id}/attended")]
        Task<ApiResponse<string>> MarkViewingAttendance(
            [Header("PbRequestOptionsHeader")] string options,
            Guid id,
            [Body] MarkViewingAttendedV1 attendanceRequest);

        /// <summary>
        /// The listing id is a string here, while viewings use Guid ids.
        /// </summary>
        [Get("/api/v1/listing/{listingId}/viewingparameters")]
        Task<ApiResponse<ViewingParametersV1>> GetAVStatus([Header("PbRequestOptionsHeader")] string options, string listingId);

        /// <summary>
        /// The Query attribute flattens the request into the query string; the v2
        /// extra-availability call uses the same request and result types.
        /// </summary>
        [Get("/api/v1/availability")]
        Task<ApiResponse<SelectTimePeriodViewModelV1>> GetViewingAvailability(
            [Header("PbRequestOptionsHeader")] string options, [Query] SelectTimeRequestV1 request);
    }
}
