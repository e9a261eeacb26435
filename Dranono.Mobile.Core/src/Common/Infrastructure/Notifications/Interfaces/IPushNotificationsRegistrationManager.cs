/*
 * Declares device registration and unregistration with an optional deviceId that defaults to null;
 * unregistering comes in void and Task-returning forms.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces
{
    public interface IPushNotificationsRegistrationManager
    {
        void RegisterDevice(string deviceId = null);
        void UnregisterDevice(string deviceId = null);

        Task UnregisterDeviceAsync(string deviceId = null);
    }
}
