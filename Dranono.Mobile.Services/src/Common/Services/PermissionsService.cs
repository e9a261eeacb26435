/*
 * Bridges the app's DevicePermissions values to Xamarin.Essentials permission requests and status
 * checks. Each method maps the value to a platform permission, awaits the prompt or the check, and
 * converts the platform status into DevicePermissionStatus. It returns Unknown when no mapping
 * exists or the status has no counterpart, and wraps any exception in PermissionsException.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Services.Exceptions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Xamarin.Essentials;

namespace Dranono.Mobile.Services.Common.Services
{
    public class PermissionsService : IPermissionsService
    {
        public async Task<DevicePermissionStatus> RequestPermissionAsync(DevicePermissions permission)
        {
            try
            {
                var basePermission = permission.MapToBasePermission();
                // A null mapping means no platform permission stands behind this value, so nothing
                // is requested and no prompt appears.
                if (basePermission == null)
                {
                    return DevicePermissionStatus.Unknown;
                }

                var result = await basePermission.RequestAsync();
                // Statuses are matched by member name, so a platform status maps only when
                // DevicePermissionStatus has a member spelled the same way.
                if (!Enum.TryParse(result.ToString(), out DevicePermissionStatus permissionStatus))
                {
                    return DevicePermissionStatus.Unknown;
                }

                return permissionStatus;
            }
            catch (Exception e)
            {
                throw new PermissionsException("Error requesting permission status", e);
            }
        }

        public async Task<DevicePermissionStatus> CheckPermissionStatusAsync(DevicePermissions permission)
        {
            try
            {
                var basePermission = permission.MapToBasePermission();
                if (basePermission == null)
                {
                    return DevicePermissionStatus.Unknown;
                }

                var result = await basePermission.CheckStatusAsync();
                if (!Enum.TryParse(result.ToString(), out DevicePermissionStatus permissionStatus))
                {
                    return DevicePermissionStatus.Unknown;
                }
                
                return permissionStatus;
            }
            catch (Exception e)
            {
                throw new PermissionsException("Error checking permission status", e);
            }
        }
    }
}
