/*
 * Fetches feedback details with no arguments, wrapped in a Refit ApiResponse.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Feedback.Services.Interfaces
{
    public interface IFeedbackDetailService
    {
        Task<ApiResponse<FeedbackDetailsResponse>> GetFeedbackDetails();
    }
}
