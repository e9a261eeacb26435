/*
 * Refit contract for the int-keyed viewing flow. It reads one viewing or a page of a category, and
 * the property details for arranging a viewing. It books a viewing (provisional booking included),
 * accepts, cancels and reschedules one, and marks attendance. It also reads the date-time options
 * for booking and rescheduling. Routes use the /api, /v2 and /viewings-api/v1 prefixes, and only
 * some calls send the options header.
 */
using System.Threading.Tasks;
using Refit;
using Dranono.Mobile.Services.Common.Models.Request.Viewings;
using Dranono.Mobile.Services.Viewings.Enums;
using Dranono.Mobile.Services.Viewings.Models.Response;
using Dranono.Mobile.Services.Viewings.Models.Request.Viewings;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingService
    {
        [Get("/api/viewings/get/{viewingId}")]
        Task<ApiResponse<ViewingDetailResponseModel>> GetViewing(int viewingId);

        /// <summary>
        /// The defaults give page 1 of 10, ordered by date, not descending;
        /// GetViewingsByCategory(ViewingsCategory.Arranged) asks for /api/viewings/Arranged/1 with
        /// pagesize=10.
        /// </summary>
        [Get("/api/viewings/{category}/{pageNumber}?pagesize={pageSize}&descending={descendingOrder}&orderBy={orderBy}")]
        Task<ApiResponse<ViewingsResponseModel>> GetViewingsByCategory(ViewingsCategory category, int pageNumber = 1, int pageSize = 10, bool descendingOrder = false, string orderBy = "date");

        [Get("/api/arrangeViewing/property/{propertyId}")]
        Task<ApiResponse<BookViewingGetDetailsResponseModel>> GetViewingPropertyDetails(int propertyId);

        /// <summary>
        /// Booking posts the request model as the body and gets back a confirmation model rather
        /// than plain text.
        /// </summary>
        [Post("/viewings-api/v1/appointments")]
        Task<ApiResponse<BookViewingConfirmationResponseModel>> BookViewing(
            [Header("PbRequestOptionsHeader")] string options, [Body] BookViewingRequestModel data);

        [Post("/api/bookViewingNewUser/provisionalRequest")]
        Task<ApiResponse<string>> BookViewingProvisional([Body] BookViewingProvisionalRequestModel data);

        [Post("/v2/event/confirm/{viewingId}")]
        Task<ApiResponse<string>> AcceptViewing([Header("PbRequestOptionsHeader")] string options, int viewingId);

        /// <summary>
        /// Cancel and mark-attended send a body model and no route id, unlike AcceptViewing, which
        /// takes the viewing id in the path.
        /// </summary>
        [Post("/api/viewings/cancel")]
        Task<ApiResponse<string>> CancelViewing([Body] CancelEventRequestModel data);

        [Post("/v2/event/rearrange")]
        Task<ApiResponse<string>> RescheduleViewing([Header("PbRequestOptionsHeader")] string options, [Body] RescheduleViewingRequestModel data);

        [Post("/api/viewings/markattended")]
        Task<ApiResponse<string>> MarkViewingAttendance([Body] MarkAttendedRequestModel data);

        /// <summary>
        /// Booking dates are keyed by property id, while the reschedule options below are keyed by
        /// viewing id.
        /// </summary>
        [Get("/v2/availability/Viewing/{propertyId}")]
        Task<ApiResponse<ViewingAvailabilityResponseModel>> GetBookViewingDateTimes(
            [Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Get("/v2/event/{viewingId}")]
        Task<ApiResponse<ViewingEventResponseModel>> GetRescheduleViewingDateTimeOptions(
            [Header("PbRequestOptionsHeader")] string options, int viewingId);
    }
}
