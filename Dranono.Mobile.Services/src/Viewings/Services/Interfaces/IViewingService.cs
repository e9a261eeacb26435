/*
 * Refit contract for the first-generation viewing endpoints. It covers reading single viewings and
 * paged lists, fetching booking details and times, and booking, accepting, cancelling,
 * rescheduling or marking attendance. Each call returns an ApiResponse, so HTTP error statuses
 * come back as data rather than thrown exceptions. Only some methods take an options string for
 * the Options header; the rest send none.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Models.Request.Viewings;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Viewings.Enums;
using Dranono.Mobile.Services.Viewings.Models.Request.Viewings;
using Dranono.Mobile.Services.Viewings.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingService : IHttpClient
    {
        [Get("/viewing/viewing/{viewingId}")]
        Task<ApiResponse<ViewingDetailResponseModel>> GetViewing(int viewingId);

        /// <summary>
        /// Refit URL-encodes each of the five arguments into the path and query string.
        /// </summary>
        [Get("/viewing/viewings/{category}?pageNumber={pageNumber}&pageSize={pageSize}&descendingOrder={descendingOrder}&orderBy={orderBy}")]
        Task<ApiResponse<ViewingsResponseModel>> GetViewingsByCategory(ViewingsCategory category, int pageNumber, int pageSize, bool descendingOrder, string orderBy);

        [Get("/viewing/property-details?propertyId={propertyId}")]
        Task<ApiResponse<BookViewingGetDetailsResponseModel>> GetViewingPropertyDetails(int propertyId);

        [Post("/scheduling/viewing")]
        Task<ApiResponse<BookViewingConfirmationResponseModel>> BookViewing([Header("Options")] string options, [Body] BookViewingRequestModel data);
        
        /// <summary>
        /// Unlike BookViewing, this sends no Options header, only the JSON body.
        /// </summary>
        [Post("/scheduling/viewing-provisional")]
        Task<ApiResponse<string>> BookViewingProvisional([Body] BookViewingProvisionalRequestModel data);

        /// <summary>
        /// viewingId is not in the route template, so Refit sends it as a query-string parameter,
        /// and the PUT has no body.
        /// </summary>
        [Put("/scheduling/accept")]
        Task<ApiResponse<string>> AcceptViewing([Header("Options")] string options, int viewingId);

        [Put("/scheduling/cancel")]
        Task<ApiResponse<string>> CancelViewing([Body] CancelEventRequestModel data);

        [Put("/scheduling/reschedule")]
        Task<ApiResponse<string>> RescheduleViewing([Header("Options")] string options, [Body] RescheduleViewingRequestModel data);
        
        [Put("/scheduling/mark-attendance")]
        Task<ApiResponse<string>> MarkViewingAttendance([Body] MarkAttendedRequestModel data);

        /// <summary>
        /// propertyId fills the final path segment.
        /// </summary>
        [Get("/scheduling/viewing/datetimes/{propertyId}")]
        Task<ApiResponse<ViewingAvailabilityResponseModel>> GetBookViewingDateTimes([Header("Options")] string options, int propertyId);

        [Get("/scheduling/viewing/reschedule-datetimes/{viewingId}")]
        Task<ApiResponse<ViewingEventResponseModel>> GetRescheduleViewingDateTimeOptions([Header("Options")] string options, int viewingId);
    }
}
