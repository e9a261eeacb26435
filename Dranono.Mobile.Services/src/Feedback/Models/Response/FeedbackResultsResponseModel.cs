/*
 * One page of feedback results: the paging data, a summary of counts and ratings, and the feedback
 * entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Services.Feedback.Models.Response
{
    public class FeedbackResultsResponseModel
    {
        [JsonProperty("pagingMetaData")]
        public PagingMetadataResponseModel PagingMetaData { get; set; }
        [JsonProperty("feedbackSummary")]
        public FeedbackSummaryResponseModel FeedbackSummary { get; set; }

        [JsonProperty("feedback")]
        public IList<FeedbackResponseModel> Feedback { get; set; }
    }
}
