/*
 * Refit contract for the valuation booking flow. It reads the diary and availability, looks up the
 * expert and location group for a postcode, books for new or existing users, and confirms, cancels
 * or reschedules events. It also fetches event details and the valuation report, and checks for an
 * existing valuation at an address. Every call except GetValuationReport sends the options string
 * in the PbRequestOptionsHeader header.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.BookVal.Models.Request;
using Dranono.Mobile.Services.BookVal.Models.Response;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Valuations.Models.Response;
using Dranono.Mobile.Services.Viewings.Models.Request.Viewings;
using Refit;

namespace Dranono.Mobile.Services.BookVal.Services.Interfaces
{
    /// <summary>
    /// In GetValuationAppointments, Query(Format = "u") writes each date as yyyy-MM-dd HH:mm:ss
    /// followed by Z. This format does not convert the value, and expertZone is always false.
    /// </summary>
    public interface IValuationService
	{
		// GET v2/diary
		[Get("/v2/diary?startDate={startDate}&endDate={endDate}&expertZone=false")]
        Task<ApiResponse<DiaryResponseModel>> GetValuationAppointments([Header("PbRequestOptionsHeader")] string options, [Query(Format = "u")]DateTime startDate, [Query(Format = "u")]DateTime endDate);

		/// <summary>
		/// The verbatim string holds the whole query template. Latitude and longitude are optional
		/// and default to null. BookValuationForNewUser puts locationGroupId in its route, whereas
		/// the existing-user booking sends only its body.
		/// </summary>
		[Get(@"/v2/availability/ExpertIdAndLocationGroup?postcode={postcode}&toLet={toLet}&latitude={latitude}&longitude={longitude}")]
		Task<ApiResponse<ExpertAndLocationGroupIdResponse>> GetExpertAndLocationGroupId([Header("PbRequestOptionsHeader")] string options, string postcode, bool toLet, double? latitude = null, double? longitude = null);

		/// <summary>
		/// The valuationId fills the route, and no body is sent. Cancel and rearrange instead carry
		/// their details in request bodies.
		/// </summary>
		[Post("/v2/event/confirm/{valuationId}")]
		Task<ApiResponse<string>> ConfirmValuation([Header("PbRequestOptionsHeader")] string options, int valuationId);

		// POST v2/event/cancel
		[Post("/v2/event/cancel")]
        Task<ApiResponse<string>> CancelValuation([Header("PbRequestOptionsHeader")] string options, [Body]CancelEventRequestModel request);

		// POST v2/event/rearrange
		[Post("/v2/event/rearrange")]
        Task<ApiResponse<string>> RescheduleValuation([Header("PbRequestOptionsHeader")] string options, [Body] RearrangeEventRequestModel request);
        
		// GET v2/event/{id}
		[Get("/v2/event/{id}")]
        Task<ApiResponse<EventDetailsResponseModel>> GetEventDetails([Header("PbRequestOptionsHeader")] string options, int id);

		// GET api/ProfessionalValuationApi/GetValuation 
        [Get("/api/ProfessionalValuationApi/GetValuation?valuationId={valuationId}")]
        Task<ApiResponse<ValuationReportResponseModel>> GetValuationReport(int valuationId);

		// GET v2/availability/valuation/{locationGroupId}
        [Get("/v2/availability/valuation/{locationGroupId}")]
        Task<ApiResponse<ValuationCalendarDatesResponseModel>> GetValuationAvailability([Header("PbRequestOptionsHeader")] string options, int locationGroupId);

        // POST /v2/events/bookvaluationnewuser/{locationGroupID}
        [Post("/v2/events/bookvaluationnewuser/{locationGroupId}")]
        Task<ApiResponse<BookExpertConfirmationResponseModel>> BookValuationForNewUser([Header("PbRequestOptionsHeader")] string options, int locationGroupId, [Body] BookValuationRequestModel requestModel);
        
        // POST /v2/events/valuation
        [Post("/v2/events/valuation")]
        Task<ApiResponse<BookExpertConfirmationResponseModel>> BookValuationForExistingUser([Header("PbRequestOptionsHeader")]string options, BookExpert requestModel); 

		// GET /v2/events/ExistingValuationCheck?line1={line1}&line2={line2}&postcode={postcode}&propertyToLet={propertyToLet}
		[Get("/v2/events/ExistingValuationCheck?line1={line1}&line2={line2}&postcode={postcode}&propertyToLet={propertyToLet}")]
        Task<ApiResponse<ExistingValuationCheckResponse>> ExistingValuationCheck([Header("PbRequestOptionsHeader")] string options, string line1, string line2, string postcode, bool propertyToLet);
    }
}
