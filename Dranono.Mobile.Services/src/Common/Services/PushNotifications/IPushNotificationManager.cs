using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Services.PushNotifications
{
    /// <summary>
    ///     Handles operations against the devices platform push notification service.
    /// </summary>
    /// <remarks>
    ///     This interface provides a layer of abstraction from each platform's native implementation of push notification.
    ///     To achieve this, each platform will implement the below interface and
    ///     provide the core functionality as independent of these platforms as possible.
    /// </remarks>
    public interface IPushNotificationManager
    {
        /// <summary>
        ///     A wrapper events raised by the platforms notification service when the internal push notification token has been
        ///     rotated.
        /// </summary>
        /// <remarks>
        ///     This event is being provided to allow the handling of rotation-logic to be performed throughout the different
        ///     layers of the application.
        /// </remarks>
        event PushNotificationTokenRefreshedEventHandler OnTokenRefreshed;

        /// <summary>
        ///     A wrapper for events raised by the platform when a push notification message is received and the devices OS
        ///     decides the message in a meaningful way based on the expected data-structure.
        /// </summary>
        /// <remarks>
        ///     This event is being provided to allow the handling of opened notifications to be performed throughout the different
        ///     layers of the application.
        /// </remarks>
        event PushNotificationOpenedEventHandler OnNotificationOpened;

        /// <summary>
        ///     A wrapper for events raised by the platform when a push notification message is received but as the platforms OS
        ///     doe not decide it in a meaningful way, the OS lets the app handle how the notification should be handled.
        /// </summary>
        /// <remarks>
        ///     This event is being provided to allow the handling of received notifications to be performed throughout the different
        ///     layers of the application.
        /// </remarks>
        event PushNotificationReceivedEventHandler OnNotificationReceived;

        /// <summary>
        ///     This will register this device for push notifications.
        /// </summary>
        Task RegisterForPushNotifications();

        /// <summary>
        ///     This will un-register this device from push notifications.
        /// </summary>
        void UnregisterForPushNotifications(bool disable = false);

        /// <summary>
        ///     Returns either the currently set token, or an empty string where the current token has not yet been set or
        ///     generated at the time of query.
        /// </summary>
        /// <remarks>
        ///     Static data members are not appropriate for this token, as a guarantee to the expected instance method life-cycle
        ///     could not be guaranteed.
        /// </remarks>
        string CurrentToken { get; }
    }
}
