/*
 * Permission states run from Unknown at 0 through Denied 1 up to Restricted 4.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum DevicePermissionStatus
    {
        Unknown = 0,
        Denied,
        Disabled,
        Granted,
        Restricted
    }
}
