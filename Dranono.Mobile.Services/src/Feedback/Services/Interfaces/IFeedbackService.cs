/*
 * Declares the feedback endpoints as a Refit interface, and Refit builds the HTTP client from
 * these attributes. Every request is sent with a JSON content type. Route placeholders are filled
 * from the parameters of the same name, and the options argument is sent as the
 * PbRequestOptionsHeader header. FeedbackDemoService implements the same interface, so its
 * signatures must change whenever these do.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Feedback.Models.Request;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.RefitInternalGenerated;
using Refit;

namespace Dranono.Mobile.Services.Feedback.Services.Interfaces
{
    /// <summary>
    /// When implementing an api interface be sure to add the [Preserve] attribute to the interface type
    /// </summary>
    [Headers("Content-Type: application/json")]
    [Preserve]
    public partial interface IFeedbackService
    {
        /// <summary>
        /// Under Refit's rules, arguments that are not named in the route or marked as a header or
        /// body, such as pageIndex and pageSize, go into the query string.
        /// </summary>
        [Post("/Feedback/Seller/{propertyId}")]
        Task<ApiResponse<FeedbackResultsResponseModel>> GetFeedback([Header("PbRequestOptionsHeader")] string options, int propertyId, int pageIndex, int pageSize, string orderBy = "", bool ascending = true);

        [Post("/Feedback/LatestSeller")]
        Task<ApiResponse<FeedbackResultsResponseModel>> GetLatestFeedback([Header("PbRequestOptionsHeader")] string options);

        [Post("/Feedback/Buyer")]
        Task<ApiResponse<FeedbackResultsResponseModel>> GetFeedbackLeft([Header("PbRequestOptionsHeader")] string options, int pageIndex, int pageSize, string orderBy = "", bool ascending = true);

        [Put("/Feedback/{feedbackId}/MarkAsRead")]
        Task<ApiResponse<string>> MarkAsRead(int feedbackId);

        [Post("/Feedback")]
        Task<ApiResponse<string>> LeaveFeedback([Body] FeedbackRequestModel model);

        [Post("/Feedback/Decline")]
        Task<ApiResponse<string>> DeclineFeedback([Body] DeclinedFeedbackRequestModel model); 
    }
}
