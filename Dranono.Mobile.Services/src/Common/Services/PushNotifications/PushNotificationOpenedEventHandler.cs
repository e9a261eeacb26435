/*
 * Delegate signature for the opened-notification event, with sender and data arguments.
 */
namespace Dranono.Mobile.Services.Common.Services.PushNotifications
{
    public delegate void PushNotificationOpenedEventHandler(object sender, PushNotificationDataEventHandlerArgs args);
}
