/*
 * Serves the feedback API from FeedbackDemoData with no network call. Each result is wrapped in an
 * ApiResponse over a synthetic 200 OK message, which Task.FromResult hands back already completed.
 * The list methods ignore their options, property, paging and ordering arguments, and return the
 * demo lists themselves, not copies, as one page. MarkAsRead and LeaveFeedback report success
 * without changing anything. DeclineFeedback alone edits the shared demo data, and later
 * GetFeedbackLeft calls show those edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Feedback.Enums;
using Dranono.Mobile.Services.Feedback.Models.Request;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Feedback.Services.Demo.DemoData;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Feedback.Services.Demo
{
    public class FeedbackDemoService : IFeedbackService
    {
        /// <summary>
        /// The list in the response is the same object as FeedbackDemoData.ReceivedFeedback, so a
        /// caller that changes it changes every later result.
        /// </summary>
        public Task<ApiResponse<FeedbackResultsResponseModel>> GetFeedback([Header("PbRequestOptionsHeader")] string options, int propertyId, int pageIndex, int pageSize, string orderBy = "", bool ascending = true)
        {
            var items = FeedbackDemoData.ReceivedFeedback;
            var response = new FeedbackResultsResponseModel
            {
                FeedbackSummary = GenerateSummary(items),
                Feedback = items,
                PagingMetaData = GeneratePagingData(items)
            };

            return Task.FromResult(new ApiResponse<FeedbackResultsResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, response, null));
        }

        public Task<ApiResponse<FeedbackResultsResponseModel>> GetLatestFeedback([Header("PbRequestOptionsHeader")] string options)
        {
            // Take(1) picks the first entry in list order, not the newest by date. With the seed
            // data that is id 3, so the summary rates 4, 5 and 5.
            var items = FeedbackDemoData.ReceivedFeedback.Take(1).ToList();
            var response = new FeedbackResultsResponseModel
            {
                FeedbackSummary = GenerateSummary(items),
                Feedback = items,
                PagingMetaData = GeneratePagingData(items)
            };

            return Task.FromResult(new ApiResponse<FeedbackResultsResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, response, null));
        }

        /// <summary>
        /// Null ratings count as 0 in the averages, and Math.Round rounds halves to even, so 4.5
        /// gives 4. Average throws on an empty list, so every caller must pass at least one item.
        /// </summary>
        private FeedbackSummaryResponseModel GenerateSummary(List<FeedbackResponseModel> feedbackItems)
        {
            return new FeedbackSummaryResponseModel
            {
                AveragePresentationRating = (int)Math.Round(feedbackItems.Average(x => x.PresentationRating.GetValueOrDefault())),
                AverageSuitabilityRating = (int)Math.Round(feedbackItems.Average(x => x.SuitabilityRating.GetValueOrDefault())),
                AveragePriceRating = (int)Math.Round(feedbackItems.Average(x => x.PriceRating.GetValueOrDefault())),
                TotalFeedbackReceived = feedbackItems.Count(x => x.Status == 0 || x.Status == FeedbackStatus.Provided),
                TotalFeedbackAwaiting = feedbackItems.Count(x => x.Status == FeedbackStatus.Awaiting)
            };
        }

        /// <summary>
        /// Everything comes back as page 1 of 1, with PageSize equal to the item count: for
        /// example, 4 for GetFeedback and 1 for GetLatestFeedback.
        /// </summary>
        private PagingMetadataResponseModel GeneratePagingData(List<FeedbackResponseModel> items)
        {
            return new PagingMetadataResponseModel()
            {
                PageNumber = 1,
                PageSize = items.Count,
                PageCount = 1
            };
        }

        /// <summary>
        /// The demo user's viewings of other properties, as one page. FeedbackSummary is null,
        /// so callers must handle a missing summary.
        /// </summary>
        public Task<ApiResponse<FeedbackResultsResponseModel>> GetFeedbackLeft([Header("PbRequestOptionsHeader")] string options, int pageIndex, int pageSize, string orderBy = "", bool ascending = true)
        {
            var items = FeedbackDemoData.GivenFeedback;
            var response = new FeedbackResultsResponseModel
            {
                Feedback = items,
                FeedbackSummary = null,
                PagingMetaData = GeneratePagingData(items)
            };
            return Task.FromResult(new ApiResponse<FeedbackResultsResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, response, null));
        }

        public Task<ApiResponse<string>> MarkAsRead(int feedbackId)
        {
            return OkApiResponse;
        }

        public Task<ApiResponse<string>> LeaveFeedback([Body] FeedbackRequestModel model)
        {
            return OkApiResponse;
        }

        /// <summary>
        /// Records the decline on the viewing with that booking, as the server does: it gets a
        /// feedback record, so it no longer awaits feedback.
        /// </summary>
        public Task<ApiResponse<string>> DeclineFeedback([Body] DeclinedFeedbackRequestModel model)
        {
            // A booking id with no matching viewing changes nothing, yet the call still reports
            // success.
            var viewing = FeedbackDemoData.GivenFeedback.Find(x => x.BookingId == model.BookingId);
            if (viewing != null)
            {
                // Uses the id the request supplies, or else one past the highest id in both lists,
                // reading nulls as 0. With the seed data that is 6 + 1 = 7.
                viewing.Id = model.FeedbackId ?? FeedbackDemoData.ReceivedFeedback.Concat(FeedbackDemoData.GivenFeedback).Max(x => x.Id ?? 0) + 1;
                viewing.DeclinedToLeaveFeedback = model.DeclinedToLeaveFeedback;
            }

            return OkApiResponse;
        }

        /// <summary>
        /// A getter, so each use builds a new completed task and a new message. The content is an
        /// empty string.
        /// </summary>
        private Task<ApiResponse<string>> OkApiResponse => Task.FromResult(new ApiResponse<string>(new HttpResponseMessage { RequestMessage = new HttpRequestMessage(), StatusCode = HttpStatusCode.OK },
            string.Empty, null));
        
    }
}
