/*
 * Checks whether the device and app manifest can receive Firebase/GCM push messages, and stores
 * the push token in a private shared-preferences file. CheckDevice reports Google Play services
 * problems as a message string. CheckManifest throws when the package-specific C2D permission or
 * suitably permitted receivers are missing, using CheckReceiver for each of the two intent
 * actions. GetToken, RegisterToken and ClearToken all go through GetGcmPreferences and read or
 * write the same "token" key, with clearing done by saving an empty string.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using NLog;

namespace Dranono.Mobile.Droid.Services.Fcm
{
    /// <summary>
    /// Immutable carrier for a refreshed token; the value is fixed at construction.
    /// </summary>
    public class FcmTokenRefreshedEventArgs : EventArgs
    {
        public string Token { get; }

        public FcmTokenRefreshedEventArgs(string token)
        {
            Token = token;
        }
    }

    public static class FcmHelper
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PushNotificationManager uses the same file name for its version keys, so both classes
        /// share one preferences file.
        /// </summary>
        private const string PreferencesFileName = "com.google.firebase";
        private const string PropertyToken = "token";
        private const string PermissionGcmIntents = "com.google.android.c2dm.permission.SEND";
        private const string IntentFromGcmRegistrationCallback = "com.google.android.c2dm.intent.REGISTRATION";
        private const string IntentFromGcmMessage = "com.google.android.c2dm.intent.RECEIVE";

        /// <summary>
        /// Returns an empty string when Play services is available, the platform's error text when
        /// the user can resolve the problem, and a fixed message otherwise; callers test for empty
        /// rather than null.
        /// </summary>
        public static string CheckDevice(Context context)
        {
            var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    return GoogleApiAvailability.Instance.GetErrorString(resultCode);
                }

                return "Notifications are not supported on your device";
            }

            return "";
        }

        /// <summary>
        /// Validates in order: the package-specific C2D_MESSAGE permission must exist, the package
        /// must declare at least one receiver, at least one receiver must be guarded by the send
        /// permission, and every receiver answering the registration and receive actions must be
        /// one of those guarded ones. Each failure throws instead of returning.
        /// </summary>
        public static void CheckManifest(Context context)
        {
            var packageManager = context.PackageManager;
            var packageName = context.PackageName;

            var permissionName = packageName + ".permission.C2D_MESSAGE";

            //test that the app has the permission to receive push notifications
            //A BroadcastReceiver can use a permission, with android:permission attribute, so that only apps with this permission can receive its messages. 
            //The permission and the using app are declared in the manifest file, with uses-permission element and for the BroadcastReceiver
            try
            {
                // Only the throw matters here; GetPermissionInfo throws for an undefined
                // permission, and the returned info is discarded.
                packageManager.GetPermissionInfo(permissionName, PackageInfoFlags.Permissions);
            }
            catch
            {
                throw new System.AccessViolationException("Application does not define permission: " + permissionName);
            }

            //test that the app receivers for the intents
            PackageInfo receiversInfo;
            try
            {
                receiversInfo = packageManager.GetPackageInfo(packageName, PackageInfoFlags.Receivers);
            }
            catch
            {
                throw new System.InvalidOperationException("Could not get receivers for package " + packageName);
            }

            var receivers = receiversInfo.Receivers;
            if (receivers == null || receivers.Count <= 0)
            {
                throw new System.InvalidOperationException("No Receiver for package " + packageName);
            }
            logger.Debug(string.Format("Number of receivers for {0}: {1}", packageName, receivers.Count));

            // Holds the class names of receivers whose android:permission equals the send
            // permission; the set makes CheckReceiver's membership test cheap and ignores
            // duplicates.
            var allowedReceivers = new HashSet<string>();
            foreach (var receiver in receivers)
            {
                if (PermissionGcmIntents.Equals(receiver.Permission))
                {
                    allowedReceivers.Add(receiver.Name);
                }
            }
            if (allowedReceivers.Count <= 0)
            {
                throw new System.InvalidOperationException("No receiver allowed to receive " + PermissionGcmIntents);
            }

            // Both actions are checked against the same allowed set; a failure on the first throws
            // before the second is checked.
            CheckReceiver(context, allowedReceivers, IntentFromGcmRegistrationCallback);
            CheckReceiver(context, allowedReceivers, IntentFromGcmMessage);
        }

        /// <summary>
        /// Queries receivers for the action within this package only (SetPackage), then throws if
        /// none exist or if any of them lacks the send permission.
        /// </summary>
        private static void CheckReceiver(Context context, System.Collections.Generic.ICollection<string> allowedReceivers, string action)
        {
            var pm = context.PackageManager;
            var packageName = context.PackageName;
            var intent = new Intent(action);
            intent.SetPackage(packageName);
            var receivers = pm.QueryBroadcastReceivers(intent, PackageInfoFlags.IntentFilters);

            //Check if thecontext.PackageName has broadcast receivers for the intents
            if (receivers == null || receivers.Count <= 0)
            {
                throw new System.InvalidOperationException("No receivers for action " + action);
            }

            logger.Debug(string.Format("Found {0} receiver(s) for action {1}", receivers.Count, action));

            //Check if the broadcast receiver that receivess the intent is permitted to do so, i.e., it has the intents permissions
            foreach (var receiver in receivers)
            {
                var receiverClass = receiver.ActivityInfo.Name;
                if (!allowedReceivers.Contains(receiverClass))
                {
                    throw new System.InvalidOperationException("Receiver " + receiverClass + " is not set with permission " + PermissionGcmIntents);
                }
            }
        }

        /// <summary>
        /// Falls back to an empty string when the preferences cannot be opened or no token is
        /// stored.
        /// </summary>
        public static string GetToken(Context context)
        {
            var prefs = GetGcmPreferences(context);
            if (prefs == null)
                return "";

            return prefs.GetString(PropertyToken, "");
        }

        public static void RegisterToken(Context context, string token)
        {
            SaveToken(context, token);
        }

        public static void ClearToken(Context context)
        {
            SaveToken(context, string.Empty);
        }

        /// <summary>
        /// Does nothing when the preferences file is unavailable. The app version is only logged,
        /// but a failure to read it throws before anything is written. Commit writes synchronously.
        /// </summary>
        private static void SaveToken(Context context, string token)
        {
            var prefs = GetGcmPreferences(context);
            if (prefs == null)
                return;

            long appVersion = GetAppVersion(context);
            logger.Debug(string.Format("Saving token [{0}] on app version [{1}]", token, appVersion));
            var editor = prefs.Edit();
            editor.PutString(PropertyToken, token);
            editor.Commit();
        }

        /// <summary>
        /// API 28 (P) and later expose the 64-bit LongVersionCode; older versions fall back to the
        /// int VersionCode. Any failure is rethrown as InvalidOperationException with the original
        /// exception inside.
        /// </summary>
        private static long GetAppVersion(Context context)
        {
            try
            {
                var packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.MetaData);

                if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)global::Android.OS.BuildVersionCodes.P)
                    return packageInfo.LongVersionCode;

                return packageInfo.VersionCode;
            }
            catch (Exception ex)
            {
                throw new System.InvalidOperationException("Could not get package name", ex);
            }
        }

        /// <summary>
        /// Any exception while opening the file becomes null, which the token methods treat as no
        /// storage.
        /// </summary>
        private static ISharedPreferences GetGcmPreferences(Context context)
        {
            try
            {
                return context.GetSharedPreferences(PreferencesFileName, FileCreationMode.Private);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
