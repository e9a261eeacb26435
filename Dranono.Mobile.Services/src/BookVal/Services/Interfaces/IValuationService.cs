/*
 * Refit contract for the scheduling service's valuation endpoints. Each call returns an
 * ApiResponse, so error status codes arrive in that wrapper instead of as exceptions. The location
 * group ID from GetExpertAndLocationGroupId feeds GetValuationAvailability and
 * BookValuationForNewUser.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.BookVal.Models.Request;
using Dranono.Mobile.Services.BookVal.Models.Response;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Viewings.Models.Request.Viewings;
using Dranono.Mobile.Services.Valuations.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.BookVal.Services.Interfaces
{
    /// <summary>
    /// Sent with every call: a fixed user agent and a request-options header whose value is the
    /// literal text UserTaskJson, because nameof yields the member's name, not its JSON.
    /// </summary>
    [Headers("User-Agent: DranonoApp", $"{HttpHeaders.RequestOptions}: {nameof(SchedulingApiOptionsHelper.UserTaskJson)}")]
    public interface IValuationService
    {
        /// <summary>
        /// startDate and endDate are not in the route, so Refit sends them as query string values.
        /// </summary>
        [Get("/api/events/valuations")]
        Task<ApiResponse<DiaryResponseModel>> GetValuationAppointments([Header("PbRequestOptionsHeader")] string options, DateTime startDate, DateTime endDate);
        
        [Get("/api/locationGroup")]
        Task<ApiResponse<ExpertAndLocationGroupIdResponse>> GetExpertAndLocationGroupId([Header("PbRequestOptionsHeader")] string options, string postcode, bool toLet, double? latitude = null, double? longitude = null);

        [Post("/api/events/valuations/{valuationId}/confirm")]
        Task<ApiResponse<string>> ConfirmValuation([Header("PbRequestOptionsHeader")] string options, int valuationId);

        [Post("/api/events/valuations/cancel")]
        Task<ApiResponse<string>> CancelValuation([Header("PbRequestOptionsHeader")] string options, CancelEventRequestModel request);

        [Post("/api/events/valuations/rearrange")]
        Task<ApiResponse<string>> RescheduleValuation([Header("PbRequestOptionsHeader")] string options, RearrangeEventRequestModel request);

        /// <summary>
        /// The route names {eventId} but the parameter is called id, so it is aliased to eventId
        /// for the value to be bound.
        /// </summary>
        [Get("/api/events/valuations/{eventId}")]
        Task<ApiResponse<EventDetailsResponseModel>> GetEventDetails([Header("PbRequestOptionsHeader")] string options, [AliasAs("eventId")] int id);

        /// <summary>
        /// Takes no options argument, so only the interface-level headers go out.
        /// </summary>
        [Get("/api/valuations/{valuationId}/report")]
        Task<ApiResponse<ValuationReportResponseModel>> GetValuationReport(int valuationId);

        [Get("/api/events/valuations/availability/locationGroup/{locationGroupId}")]
        Task<ApiResponse<ValuationCalendarDatesResponseModel>> GetValuationAvailability([Header("PbRequestOptionsHeader")] string options, int locationGroupId);

        /// <summary>
        /// Shares its route with BookValuationForExistingUser but sends the full model with user
        /// details as the body, and locationGroupId as a query value because the model's copy is
        /// kept out of the JSON.
        /// </summary>
        [Post("/api/events/valuations")]
        Task<ApiResponse<BookExpertConfirmationResponseModel>> BookValuationForNewUser([Header("PbRequestOptionsHeader")] string options, int locationGroupId, [Body] BookValuationRequestModel requestModel);

        /// <summary>
        /// Sends only the expert booking, with no user details.
        /// </summary>
        [Post("/api/events/valuations")]
        Task<ApiResponse<BookExpertConfirmationResponseModel>> BookValuationForExistingUser([Header("PbRequestOptionsHeader")] string options, BookExpert requestModel);

        [Post("/api/events/valuations/check")]
        Task<ApiResponse<ExistingValuationCheckResponse>> ExistingValuationCheck([Header("PbRequestOptionsHeader")] string options, string line1, string line2, string postcode, bool propertyToLet);
    }
}
