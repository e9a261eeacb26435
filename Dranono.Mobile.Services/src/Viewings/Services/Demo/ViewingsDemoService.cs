/*
 * Serves IViewingService from in-memory DemoData for demo mode, making no network call. Reads
 * index into or copy demo lists. The accept, reschedule and attendance calls report 204 No Content
 * without changing any data, and the other calls throw DemoModeNotSupportedException. Each result
 * is a Refit ApiResponse over a newly built HttpResponseMessage whose RequestMessage is a blank
 * request, with a null error.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Models.Request.Viewings;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Viewings.Enums;
using Dranono.Mobile.Services.Viewings.Models.Request.Viewings;
using Dranono.Mobile.Services.Viewings.Models.Response;
using Dranono.Mobile.Services.Viewings.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Demo
{
    public class ViewingsDemoService : IViewingService
    {
        /// <summary>
        /// Indexes DemoData.ViewingDetails by viewingId. No not-found response is built, so an
        /// unknown id gets whatever that indexer does.
        /// </summary>
        public async Task<ApiResponse<ViewingDetailResponseModel>> GetViewing(int viewingId)
        {
            var data = DemoData.ViewingDetails[viewingId];
            // Task.FromResult is already complete, so the await returns at once with the OK
            // response wrapping the demo detail.
            return await Task.FromResult(new ApiResponse<ViewingDetailResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, data, null)).ConfigureAwait(false);
        }

        /// <summary>
        /// Page number, page size, ordering and order field are ignored, so each call returns the
        /// whole demo list for the category.
        /// </summary>
        public async Task<ApiResponse<ViewingsResponseModel>> GetViewingsByCategory(ViewingsCategory category, int pageNumber = 1, int pageSize = 10, bool descendingOrder = false, string orderBy = "date")
        {
            var data = new ViewingsResponseModel
            {
                MetaData = null,
                Data = new System.Collections.Generic.List<ViewingsResponseModel.ViewingResponseModel>()
            };

            // Awaiting adds the single AwaitingViewingRequest. Arranged and Historical concatenate
            // the demo list onto the empty list and call ToList to make a new list. So if
            // ArrangedViewings holds three items, Data ends with those three in the same order.
            // Any other category leaves Data empty.
            switch (category)
            {
                case ViewingsCategory.Awaiting:
                    data.Data.Add(DemoData.AwaitingViewingRequest);
                    break;
                case ViewingsCategory.Arranged:
                    data.Data = data.Data.Concat(DemoData.ArrangedViewings).ToList();
                    break;
                case ViewingsCategory.Historical:
                    data.Data = data.Data.Concat(DemoData.HistoricalViewings).ToList();
                    break;
            }
            
            return await Task.FromResult(new ApiResponse<ViewingsResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, data, null)).ConfigureAwait(false);
        }

        /// <summary>
        /// This method is not async, so DemoModeNotSupportedException is thrown at the call itself
        /// rather than through the returned task. The other five throwing methods behave the same
        /// way.
        /// </summary>
        public Task<ApiResponse<BookViewingGetDetailsResponseModel>> GetViewingPropertyDetails(int propertyId)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<BookViewingConfirmationResponseModel>> BookViewing(string options, BookViewingRequestModel data)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<string>> BookViewingProvisional(BookViewingProvisionalRequestModel data)
        {
            throw new DemoModeNotSupportedException();
        }

        /// <summary>
        /// Ignores both arguments and reports success with null content. The Header attribute is
        /// only metadata on this in-memory method.
        /// </summary>
        public async Task<ApiResponse<string>> AcceptViewing([Header("PbRequestOptionsHeader")] string options, int viewingId)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, null, null)).ConfigureAwait(false);
        }

        public Task<ApiResponse<string>> CancelViewing(CancelEventRequestModel data)
        {
            throw new DemoModeNotSupportedException();
        }

        /// <summary>
        /// Leaves DemoData untouched, so GetViewing and GetViewingsByCategory still return the same
        /// data afterwards.
        /// </summary>
        public async Task<ApiResponse<string>> RescheduleViewing([Header("PbRequestOptionsHeader")] string options, RescheduleViewingRequestModel data)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, null, null)).ConfigureAwait(false);
        }

        /// <summary>
        /// Reports 204 without recording attendance in DemoData.
        /// </summary>
        public async Task<ApiResponse<string>> MarkViewingAttendance(MarkAttendedRequestModel data)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, null, null)).ConfigureAwait(false);
        }

        public Task<ApiResponse<ViewingAvailabilityResponseModel>> GetBookViewingDateTimes([Header("PbRequestOptionsHeader")] string options, int propertyId)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<ViewingEventResponseModel>> GetRescheduleViewingDateTimeOptions([Header("PbRequestOptionsHeader")] string options, int viewingId)
        {
            throw new DemoModeNotSupportedException();   
        }
    }
}
