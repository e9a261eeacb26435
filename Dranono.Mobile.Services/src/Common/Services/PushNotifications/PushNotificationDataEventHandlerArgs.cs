using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Services.PushNotifications
{
    /// <summary>
    /// The data of a push notification and its id, as the device delivered them.
    /// </summary>
    public class PushNotificationDataEventHandlerArgs : EventArgs
    {
        public PushNotificationDataEventHandlerArgs(IDictionary<string, string> data, string notificationId)
        {
            Data = data;
            NotificationId = notificationId;
        }

        public IDictionary<string, string> Data { get; }
        public string NotificationId { get; }
    }
}
