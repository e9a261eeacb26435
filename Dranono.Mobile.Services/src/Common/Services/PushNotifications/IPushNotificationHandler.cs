/*
 * Receives push payloads as string-keyed dictionaries, separately for opened and for received
 * notifications.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Services.PushNotifications
{
    public interface IPushNotificationHandler
    {
        void OnOpened(IDictionary<string, object> data);

        void OnReceived(IDictionary<string, object> data);
    }
}
