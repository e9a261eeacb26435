/*
 * Refit client that registers a device with a body model and unregisters it by id; both calls send
 * the options header.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Notifications.Models.Domain.Request;
using Refit;

namespace Dranono.Mobile.Services.Notifications.Services.Interfaces
{
    public interface INotificationRegistrationService
    {
        [Post("/api/v1/registrations/add")]
        Task<ApiResponse<string>> RegisterDevice([Header("PbRequestOptionsHeader")] string options, [Body] RegisterPushNotificationDeviceRequestModel deviceRequestModel);

        /// <summary>
        /// deviceId goes in the query string of the DELETE call.
        /// </summary>
        [Delete("/api/v1/registrations/remove?deviceId={deviceId}")]
        Task<ApiResponse<string>> UnregisterDevice([Header("PbRequestOptionsHeader")] string options, string deviceId);
    }
}
