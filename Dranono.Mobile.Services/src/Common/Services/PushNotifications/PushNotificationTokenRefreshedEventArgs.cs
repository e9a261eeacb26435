using System;

namespace Dranono.Mobile.Services.Common.Services.PushNotifications
{
    /// <summary>
    /// The device's push token before and after a refresh; OldToken is null the first time.
    /// </summary>
    public class PushNotificationTokenRefreshedEventArgs : EventArgs
    {
        public PushNotificationTokenRefreshedEventArgs(string oldToken, string newToken)
        {
            OldToken = oldToken;
            NewToken = newToken;
        }

        public string OldToken { get; }
        public string NewToken { get; }
    }
}
