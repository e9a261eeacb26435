/*
 * Declares the Refit calls that register a device for push notifications and remove it again. Each
 * call takes an options string first and returns the response body as a string wrapped in
 * ApiResponse, so callers can check the status without an exception.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Notifications.Models.Domain.Request;
using Refit;
using ConfigureRequestAttribute = Dranono.Mobile.Services.Common.Http.ConfigureRequestAttribute;

namespace Dranono.Mobile.Services.Notifications.Services.Interfaces
{
    [ConfigureRequest(typeof(NotificationRegistrationRequestOptionsBuilder))]
    public interface INotificationRegistrationService
    {
        /// <summary>
        /// The device model is serialised as the POST body, and the JsonOptions return attribute is
        /// applied to the result.
        /// </summary>
        [Post("/devices")]
        [return:JsonOptions]
        Task<ApiResponse<string>> RegisterDevice(string options, [Body] RegisterPushNotificationDeviceRequestModel deviceRequestModel);

        /// <summary>
        /// Refit substitutes deviceId into the {deviceId} route segment, so only the id travels in
        /// the URL.
        /// </summary>
        [Delete("/devices/{deviceId}")]
        Task<ApiResponse<string>> UnregisterDevice(string options, string deviceId);
    }
}
