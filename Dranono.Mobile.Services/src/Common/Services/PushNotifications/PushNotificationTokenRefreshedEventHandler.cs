/*
 * Delegate signature for the token-refresh event; its first parameter is named source.
 */
namespace Dranono.Mobile.Services.Common.Services.PushNotifications
{
    public delegate void PushNotificationTokenRefreshedEventHandler(object source, PushNotificationTokenRefreshedEventArgs args);
}
