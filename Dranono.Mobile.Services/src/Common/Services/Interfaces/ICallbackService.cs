/*
 * Refit client that posts a contact request as the body and returns the response as text.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Request;
using Refit;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface ICallbackService
    {
        [Post("/api/contactUs/PostContactRequest")]
        Task<ApiResponse<string>> Request([Body] ContactUsRequestModel request);
    }
}
