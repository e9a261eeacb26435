/*
 * Delegate signature for the received-notification event, with sender and data arguments.
 */
namespace Dranono.Mobile.Services.Common.Services.PushNotifications
{
    public delegate void PushNotificationReceivedEventHandler(object sender, PushNotificationDataEventHandlerArgs args);
}
