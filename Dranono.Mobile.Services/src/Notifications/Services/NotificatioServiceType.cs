/*
 * Two service kinds, each with a second name that shares its value.
 */
namespace Dranono.Mobile.Services.Notifications.Services
{
    public enum NotificatioServiceType
    {
        Registration,
        Core,
        RestService = Registration,
        NotificationCore = Core
    }
}
