/*
 * Requests a device permission, or only checks it; both calls asynchronously return the resulting
 * status.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IPermissionsService
    {
        Task<DevicePermissionStatus> RequestPermissionAsync(DevicePermissions permission);
        Task<DevicePermissionStatus> CheckPermissionStatusAsync(DevicePermissions permission);
    }
}
