/*
 * Stands in for the HTTP valuation client in demo mode, answering without any network call. Diary
 * appointments and the valuation report come back as Refit ApiResponse objects wrapping a built
 * 200 OK HttpResponseMessage, so callers take the same success path as for a real reply. The
 * appointments are always an empty diary, and the report is looked up in
 * ValuationDemoData.ValuationReportList. Every other operation throws
 * DemoModeNotSupportedException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Services.BookVal.Models.Request;
using Dranono.Mobile.Services.BookVal.Models.Response;
using Dranono.Mobile.Services.BookVal.Services.Demo.DemoData;
using Dranono.Mobile.Services.BookVal.Services.Interfaces;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Http.Policies;
using Dranono.Mobile.Services.Viewings.Models.Request.Viewings;
using Dranono.Mobile.Services.Valuations.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.BookVal.Services.Demo
{
    public class ValuationDemoService : IValuationService
    {
        /// <summary>
        /// The header and the start and end dates are ignored; the diary is empty for any range.
        /// </summary>
        public async Task<ApiResponse<DiaryResponseModel>> GetValuationAppointments([Header("PbRequestOptionsHeader")] string options, DateTime startDate, DateTime endDate)
        {
            // Empty lists rather than null, so callers can enumerate the result directly.
            var diaryResponse = new DiaryResponseModel
            {
                Properties = Enumerable.Empty<DiaryResponseModel.DiaryProperty>(),
                Events = Enumerable.Empty<DiaryResponseModel.DiaryEvent>(),
                Rules = Enumerable.Empty<DiaryResponseModel.DiaryRule>()
            };

            // The error argument is null and the status is OK, so the response reports success.
            // The blank request message gives the response a non-null RequestMessage for code that
            // reads it. Task.FromResult is already complete, so the await finishes at once.
            return await Task.FromResult(new ApiResponse<DiaryResponseModel>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, diaryResponse, null));
        }

        public Task<ApiResponse<ExpertAndLocationGroupIdResponse>> GetExpertAndLocationGroupId([Header("PbRequestOptionsHeader")] string options, string postcode, bool toLet, double? latitude = null, double? longitude = null)
        {
            // Because the method is not async, the exception is thrown at the call itself rather
            // than stored in a returned Task; the same holds for each other unsupported operation
            // below.
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<string>> ConfirmValuation([Header("PbRequestOptionsHeader")] string options, int valuationId)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<string>> CancelValuation([Header("PbRequestOptionsHeader")] string options, CancelEventRequestModel request)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<string>> RescheduleValuation([Header("PbRequestOptionsHeader")] string options, RearrangeEventRequestModel request)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<EventDetailsResponseModel>> GetEventDetails([Header("PbRequestOptionsHeader")] string options, int id)
        {
            throw new DemoModeNotSupportedException();
        }

        public async Task<ApiResponse<ValuationReportResponseModel>> GetValuationReport(int valuationId)
        {
            // An id with no matching sample report still returns 200 OK, with null content.
            var valuationReport = ValuationDemoData.ValuationReportList.FirstOrDefault(x => x.Id == valuationId);
            // This reply is built the same way as the diary reply, so a caller must check Content
            // for null, not the status code, to detect a missing report.
            return await Task.FromResult(new ApiResponse<ValuationReportResponseModel>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, valuationReport, null));
        }

        public Task<ApiResponse<ValuationCalendarDatesResponseModel>> GetValuationAvailability([Header("PbRequestOptionsHeader")] string options, int locationGroupId)
        {
            throw new DemoModeNotSupportedException();
        }

        /// <summary>
        /// Both booking variants refuse in demo mode, so no demo appointment can be created through
        /// this service.
        /// </summary>
        public Task<ApiResponse<BookExpertConfirmationResponseModel>> BookValuationForNewUser([Header("PbRequestOptionsHeader")] string options, int locationGroupId, [Body] BookValuationRequestModel requestModel)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<BookExpertConfirmationResponseModel>> BookValuationForExistingUser([Header("PbRequestOptionsHeader")] string options, BookExpert requestModel)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<ExistingValuationCheckResponse>> ExistingValuationCheck([Header("PbRequestOptionsHeader")] string options, string line1, string line2, string postcode, bool propertyToLet)
        {
            throw new DemoModeNotSupportedException();
        }
    }
}
