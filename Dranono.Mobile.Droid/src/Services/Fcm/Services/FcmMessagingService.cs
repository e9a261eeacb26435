/*
 * Receives Firebase Cloud Messaging callbacks in a service that other apps cannot start. A new
 * token goes to PushNotificationManager.RegisterToken only when no Firebase app for
 * PbEnvironment.Qa is set up and the token is not blank. Each incoming message is flattened into
 * one dictionary: notification fields first, under AndroidPushNotificationHandler keys, then the
 * data payload entries whose keys are still free. The result is handed to whatever
 * IPushNotificationHandler is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Firebase.Messaging;
using Dranono.Mobile.Droid.Services.PushNotifications;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Services.PushNotifications;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Droid.Services.Fcm.Services
{
    [Service(Exported = false)]
    [IntentFilter(new[] {"com.google.firebase.MESSAGING_EVENT"})]
    public class FcmMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string p0)
        {
            Log.Debug("FcmMessagingService", $"Issued FB token: {p0}");
            // The else branch runs both when a Qa app exists and when the token is blank.
            if (PushNotificationManager.GetFirebaseApp(PbEnvironment.Qa) == null && !string.IsNullOrWhiteSpace(p0))
            {
                PushNotificationManager.RegisterToken(p0);
            }
            else
            {
                Log.Debug("FcmMessagingService", $"Environment override present. Skipping FB token updates for default Firebase app.");
            }
        }

        public override void OnMessageReceived(RemoteMessage p0)
        {
            Log.Debug("FcmMessagingService", $"Received a message [{p0.MessageId}]");

            // Values are typed object so that localization argument arrays can sit beside strings.
            var data = new Dictionary<string, object>();

            //foreground notification
            var notification = p0.GetNotification();
            // A message with only a data payload has no notification part, so only the loop below
            // fills the dictionary.
            if (notification != null)
            {
                ParseNotification(notification, data);
            }

            //Background notification + Data
            foreach (var d in p0.Data)
            {
                // Notification fields win on key collisions: a data entry whose key was already
                // added is dropped, not overwritten.
                if (!data.ContainsKey(d.Key))
                {
                    data.Add(d.Key, d.Value);
                }
            }

            // With TryGet, the message is dropped without error when no handler is registered.
            var pushHandler = IoC.Container.TryGet<IPushNotificationHandler>();
            pushHandler?.OnReceived(data);
        }

        // Copies each non-empty notification field under its handler key. Empty strings, null or
        // empty argument arrays and a missing link are skipped, so consumers must test for key
        // presence.
        private void ParseNotification(RemoteMessage.Notification notification, Dictionary<string, object> data)
        {
            if (!string.IsNullOrEmpty(notification.Body))
            {
                data.Add(AndroidPushNotificationHandler.KeyBody, notification.Body);
            }

            if (!string.IsNullOrEmpty(notification.BodyLocalizationKey))
            {
                data.Add(AndroidPushNotificationHandler.KeyBodyLocKey, notification.BodyLocalizationKey);
            }

            var notBodyLocArgs = notification.GetBodyLocalizationArgs();
            if (notBodyLocArgs != null && notBodyLocArgs.Any())
            {
                data.Add(AndroidPushNotificationHandler.KeyBodyLocArgs, notBodyLocArgs);
            }

            if (!string.IsNullOrEmpty(notification.Title))
            {
                data.Add(AndroidPushNotificationHandler.KeyTitle, notification.Title);
            }

            if (!string.IsNullOrEmpty(notification.TitleLocalizationKey))
            {
                data.Add(AndroidPushNotificationHandler.KeyTitleLocKey, notification.TitleLocalizationKey);
            }

            var notTitleLocArgs = notification.GetTitleLocalizationArgs();
            if (notTitleLocArgs != null && notTitleLocArgs.Any())
            {
                data.Add(AndroidPushNotificationHandler.KeyTitleLocArgs, notTitleLocArgs);
            }

            if (!string.IsNullOrEmpty(notification.Tag))
            {
                data.Add(AndroidPushNotificationHandler.KeyTag, notification.Tag);
            }

            if (!string.IsNullOrEmpty(notification.Sound))
            {
                data.Add(AndroidPushNotificationHandler.KeySound, notification.Sound);
            }

            if (!string.IsNullOrEmpty(notification.Icon))
            {
                data.Add(AndroidPushNotificationHandler.KeyIcon, notification.Icon);
            }

            if (notification.Link != null)
            {
                // Only the path of the link URI is kept; scheme, host and query are not copied.
                data.Add(AndroidPushNotificationHandler.KeyDeepLinkPath, notification.Link.Path);
            }

            if (!string.IsNullOrEmpty(notification.ClickAction))
            {
                data.Add(AndroidPushNotificationHandler.KeyClickAction, notification.ClickAction);
            }

            if (!string.IsNullOrEmpty(notification.Color))
            {
                data.Add(AndroidPushNotificationHandler.KeyColor, notification.Color);
            }
        }
    }
}
