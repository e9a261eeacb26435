/*
 * Builds the request body for registering a device for push notifications. The constructor sets
 * Platform from Xamarin.Essentials DeviceInfo. Android and iOS each get a fixed tag, and any other
 * platform gets null.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Dranono.Mobile.Services.Notifications.Models.Domain.Request
{
    public class RegisterPushNotificationDeviceRequestModel
    {
        public RegisterPushNotificationDeviceRequestModel()
        {
            Platform = GetPlatformString();
        }

        private string GetPlatformString()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                return "fb_android";
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return "fb_ios";
            }
            return null;
        }
        [JsonProperty("platform")]
        public string Platform { get; set; }

        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
    }
}
