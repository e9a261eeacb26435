/*
 * Refit client for feedback. It reads paged feedback for a property, the latest received item and
 * the feedback left, and it marks items read, leaves feedback and declines it. Only the three
 * reads send the options header.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Feedback.Models.Request;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Feedback.Services.Interfaces
{
    public interface IFeedbackService
    {
        /// <summary>
        /// orderBy defaults to empty and ascending to true, so a call without sorting still sends
        /// orderby with an empty value.
        /// </summary>
        [Get("/v1/feedback/byproperty?propertyId={propertyId}&pageIndex={pageIndex}&pageSize={pageSize}&orderby={orderBy}&ascending={ascending}")]
        Task<ApiResponse<FeedbackResultsResponseModel>> GetFeedback([Header("PbRequestOptionsHeader")] string options, int propertyId, int pageIndex, int pageSize, string orderBy = "", bool ascending = true);
        
        /// <summary>
        /// The query is fixed to page index 1, page size 1 and date descending, so it asks for at
        /// most one item.
        /// </summary>
        [Get("/v1/feedback/received?pageIndex=1&pageSize=1&orderby=date&ascending=false")]
        Task<ApiResponse<FeedbackResultsResponseModel>> GetLatestFeedback([Header("PbRequestOptionsHeader")] string options);

        [Get("/v1/feedback?pageIndex={pageIndex}&pageSize={pageSize}&orderby={orderBy}&ascending={ascending}")]
        Task<ApiResponse<FeedbackResultsResponseModel>> GetFeedbackLeft([Header("PbRequestOptionsHeader")] string options, int pageIndex, int pageSize, string orderBy = "", bool ascending = true);

        /// <summary>
        /// feedbackId goes in the query string of a POST that has no body.
        /// </summary>
        [Post("/api/ManageFeedback/MarkFeedbackAsRead?feedbackId={feedbackId}")]
        Task<ApiResponse<string>> MarkAsRead(int feedbackId);

        [Post("/api/ManageFeedback/Post")]
        Task<ApiResponse<string>> LeaveFeedback([Body] FeedbackRequestModel model);

        [Post("/api/ManageFeedback/UpdateDeclinedFeedback")]
        Task<ApiResponse<string>> DeclineFeedback([Body] DeclinedFeedbackRequestModel model);
    }
}
