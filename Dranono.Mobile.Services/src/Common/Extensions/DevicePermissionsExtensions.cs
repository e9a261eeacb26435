/*
 * Maps the app's DevicePermissions enum to the matching Xamarin.Essentials permission objects,
 * which that library can check or request. A plain switch has one case per supported value, and no
 * state is kept or cached.
 */
using Dranono.Mobile.Services.Common.Enums;
using static Xamarin.Essentials.Permissions;
using BasePermission = Xamarin.Essentials.Permissions.BasePermission;

namespace Dranono.Mobile.Services.Common.Extensions
{
    public static class DevicePermissionsExtensions
    {
        /// <summary>
        /// Builds a new instance on every call. Values map one-to-one by name, except that
        /// FlashLight maps to the Flashlight class.
        /// </summary>
        public static BasePermission MapToBasePermission(this DevicePermissions permission)
        {
            switch (permission)
            {
                case DevicePermissions.Camera:
                    return new Camera();
                case DevicePermissions.LocationAlways:
                    return new LocationAlways();
                case DevicePermissions.LocationWhenInUse:
                    return new LocationWhenInUse();
                case DevicePermissions.Maps:
                    return new Maps();
                case DevicePermissions.Battery:
                    return new Battery();
                case DevicePermissions.CalendarRead:
                    return new CalendarRead();
                case DevicePermissions.CalendarWrite:
                    return new CalendarWrite();
                case DevicePermissions.ContactsRead:
                    return new ContactsRead();
                case DevicePermissions.ContactsWrite:
                    return new ContactsWrite();
                case DevicePermissions.FlashLight:
                    return new Flashlight();
                case DevicePermissions.LaunchApp:
                    return new LaunchApp();
                case DevicePermissions.Media:
                    return new Media();
                case DevicePermissions.Microphone:
                    return new Microphone();
                case DevicePermissions.NetworkState:
                    return new NetworkState();
                case DevicePermissions.Phone:
                    return new Phone();
                case DevicePermissions.Photos:
                    return new Photos();
                case DevicePermissions.Reminders:
                    return new Reminders();
                case DevicePermissions.Sensors:
                    return new Sensors();
                case DevicePermissions.Sms:
                    return new Sms();
                case DevicePermissions.Speech:
                    return new Speech();
                case DevicePermissions.StorageRead:
                    return new StorageRead();
                case DevicePermissions.StorageWrite:
                    return new StorageWrite();
                case DevicePermissions.Vibrate:
                    return new Vibrate();
                // Any enum value without a case returns null, including an undefined integer cast
                // to the enum, so callers must null-check the result before using it.
                default:
                    return null;
            }
        }
    }
}
