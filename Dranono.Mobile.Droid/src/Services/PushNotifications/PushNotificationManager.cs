/*
 * Implements IPushNotificationManager for Android, keeping its state in static fields so the
 * messaging service and activities can reach it without an instance. Initialize must run first: it
 * stores the context every token call uses, creates the default notification channel on API 26+,
 * and on a thread-pool thread compares the stored package name and version with the installed
 * ones. It clears the token and Firebase installations on a change or a requested reset, records
 * the current values and requests a token. ProcessNotifications copies a launching intent's
 * extras, or those of the app's first active notification, into a shared dictionary and notifies
 * listeners. Tokens come from the Qa Firebase app when one exists, otherwise from the default app,
 * and are stored through FcmHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Extensions;
using Android.OS;
using Firebase;
using Firebase.Crashlytics;
using Firebase.Installations;
using Firebase.Messaging;
using Dranono.Mobile.Droid.Services.Fcm;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Services.PushNotifications;
using Dranono.Mobile.Services.InversionOfControl;
using NLog;
using StringDictionary = System.Collections.Generic.Dictionary<string, object>;
using Application = Android.App.Application;

namespace Dranono.Mobile.Droid.Services.PushNotifications
{
    public class PushNotificationManager : IPushNotificationManager
    {
        /// <summary>
        /// Same preferences file as FcmHelper, so the version keys live next to the stored token.
        /// </summary>
        private const string PreferencesFileName = "com.google.firebase";
        private const string PropertyVersionCode = "AppVersionCode";
        private const string PropertyVersionName = "AppVersionName";
        private const string PropertyPackageName = "AppPackageName";

        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        public static readonly string DefaultNotificationChannelId =
            "Dranono";

        public static readonly string DefaultNotificationChannelName =
            "General";
        public static readonly string FCMScope = "FCM";

        /// <summary>
        /// Set only by Initialize; every token read or write depends on it, so Initialize must run
        /// before them.
        /// </summary>
        private static Context _context;
        /// <summary>
        /// Holds the extras of the most recently opened notification as strings; ProcessExtras
        /// clears it first, and the GetCurrentNotification accessors read it.
        /// </summary>
        private static readonly StringDictionary _currentNotificationData = new StringDictionary();

        /// <summary>
        /// Static backing delegates shared by all instances; the event accessors below add to and
        /// remove from these, so a subscriber on any instance sees every raise.
        /// </summary>
        private static PushNotificationTokenRefreshedEventHandler _onTokenRefreshed;
        private static PushNotificationOpenedEventHandler _onNotificationOpened;
        private static PushNotificationReceivedEventHandler _onNotificationReceived;

        public static void Initialize(Context context, bool resetToken)
        {
            _context = context;

            // Package queries, preference I/O and token deletion run off the calling thread; the
            // channel creation below does not wait for them.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var pushNotificationlManager = IoC.Container.Get<IPushNotificationManager>();

                var pkgName = Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, PackageInfoFlags.MetaData).PackageName;
                var versionName = Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, PackageInfoFlags.MetaData).VersionName;
                var sharedPreferences = Application.Context.GetSharedPreferences(PreferencesFileName, FileCreationMode.Private);

                long versionCode;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
                {
                    versionCode = Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, PackageInfoFlags.MetaData).LongVersionCode;
                }
                else
                {
                    versionCode = Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, PackageInfoFlags.MetaData).VersionCode;
                }

                try
                {
                    var previousVersionName = sharedPreferences.GetString(PropertyVersionName, string.Empty);
                    var previousVersionCode = sharedPreferences.GetString(PropertyVersionCode, string.Empty);
                    // All three values are stored as strings; the version code is compared as
                    // decimal text, e.g. a stored "41" against a current 42 triggers a reset.
                    var previousPackageName = sharedPreferences.GetString(PropertyPackageName, string.Empty);
                    
                    // reset the token when requested or when the package or app version has changed
                    if (resetToken || 
                        (!string.IsNullOrEmpty(previousPackageName) && 
                            (!previousPackageName.Equals(pkgName, StringComparison.CurrentCultureIgnoreCase) ||
                                !previousVersionName.Equals(versionName, StringComparison.CurrentCultureIgnoreCase) ||
                                !previousVersionCode.Equals($"{versionCode}", StringComparison.CurrentCultureIgnoreCase)))) 
                    {
                        // On a first install no package name is stored, so only resetToken can
                        // lead here; an exception from CleanUp is logged and the rest still runs.
                        CleanUp();
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Failed to initialise Push Notifications - ");
                }
                finally
                {
                    // Runs even after a failed check, so the current package and version become
                    // the baseline for the next start; null names are stored as empty strings.
                    var edit = sharedPreferences.Edit();
                    edit.PutString(PropertyVersionName, versionName ?? "");
                    edit.PutString(PropertyVersionCode, $"{versionCode}");
                    edit.PutString(PropertyPackageName, pkgName ?? "");
                    edit.Commit();
                }

                // The returned task is not awaited, so the token logged next may still be the one
                // stored before.
                pushNotificationlManager.RegisterForPushNotifications();

                logger.Debug($"Current token: {pushNotificationlManager.CurrentToken}");
            });

            // Notification channels exist from API 26; the platform allows re-creating a channel
            // with the same id, so repeating this on every Initialize is harmless.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var channelId = DefaultNotificationChannelId;
                var channelName = DefaultNotificationChannelName;
                var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                var notificationChannel = new NotificationChannel(channelId, channelName, NotificationImportance.Default);
                notificationChannel.SetShowBadge(true);
                manager.CreateNotificationChannel(notificationChannel);
            }
        }

        /// <summary>
        /// Remembered from the first activity passed to ProcessNotifications and kept unless a
        /// caller sets it.
        /// </summary>
        public static Type NotificationActivityType { get; set; }

        /// <summary>
        /// Intent extras take priority: when present they are processed and active notifications
        /// are not inspected.
        /// </summary>
        public static void ProcessNotifications(Activity activity, Intent intent)
        {
            if (NotificationActivityType == null)
            {
                NotificationActivityType = activity.GetType();
            }

            if (intent?.Extras != null)
            {
                ProcessExtras(intent.Extras);
                return;
            }

            ProcessActiveNotifications(activity);
        }

        /// <summary>
        /// CancelAll removes every notification this app is showing; below API 23 the call does
        /// nothing.
        /// </summary>
        public static void DismissActiveNotifications(Context context)
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                if (context.GetSystemService(Context.NotificationService) is NotificationManager notificationManager)
                    notificationManager.CancelAll();
            }
        }

        /// <summary>
        /// If the chosen notification has no "id" extra, "0" is stored so readers of "id" still
        /// find a value.
        /// </summary>
        private static void ProcessActiveNotifications(Context context)
        {
            var pkgName = context.ApplicationInfo.PackageName;
            var notification = GetFirstActiveNotification(context, pkgName);

            if (notification != null)
            {
                ProcessExtras(notification.Extras);

                if (string.IsNullOrWhiteSpace(GetCurrentNotificationStringValue("id")))
                {
                    _currentNotificationData.Add("id", "0");
                }
            }
        }

        /// <summary>
        /// Active notifications can only be listed from API 23. Takes the first entry, in the
        /// platform's order, whose package matches ignoring case; returns null otherwise.
        /// </summary>
        private static Android.App.Notification GetFirstActiveNotification(Context context, string pkgName)
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                if (context.GetSystemService(Context.NotificationService) is NotificationManager notificationManager)
                {
                    var activeNotifications = notificationManager.GetActiveNotifications();
                    logger.Debug("Found {0} active notification(s)", activeNotifications.Length);
                    var lastActiveNotification =
                        activeNotifications.FirstOrDefault(sbn => sbn.PackageName.Equals(pkgName,
                            StringComparison.OrdinalIgnoreCase));

                    if (lastActiveNotification != null)
                    {
                        return lastActiveNotification.Notification;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the current data even when the extras are empty. Each non-null value becomes text
        /// through string.Format, e.g. an int extra 5 becomes "5". Two copies are built: a local
        /// one passed to listeners and the shared one for later lookups.
        /// </summary>
        private static void ProcessExtras(Bundle extras)
        {
            ClearCurrentNotificationData();

            if (extras != null && !extras.IsEmpty)
            {
                var extrasData = new StringDictionary();

                if (extras.KeySet() != null)
                {
                    foreach (var key in extras.KeySet())
                    {
                        if (!extrasData.ContainsKey(key) && extras.Get(key) != null)
                            extrasData.Add(key, string.Format("{0}",extras.Get(key)));

                        if (!_currentNotificationData.ContainsKey(key) && extras.Get(key) != null)
                            _currentNotificationData.Add(key, string.Format("{0}", extras.Get(key)));
                    }
                }

                var pushNotificationlManager = IoC.Container.TryGet<IPushNotificationManager>();
                if (pushNotificationlManager != null)
                {
                    // The id comes straight from the bundle's KeyId entry and may be null when
                    // that entry is absent.
                    _onNotificationOpened?.Invoke(pushNotificationlManager,
                        new PushNotificationDataEventHandlerArgs(extrasData, extras.GetString(AndroidPushNotificationHandler.KeyId)));
                }

                var pushHandler = IoC.Container.TryGet<IPushNotificationHandler>();
                pushHandler?.OnOpened(extrasData);
            }
        }

        /// <summary>
        /// Clears the stored token, deletes the Qa app's Firebase installation if that app exists,
        /// then the default app's. The deletions return tasks that are not awaited.
        /// </summary>
        private static void CleanUp()
        {
            FcmHelper.ClearToken(_context);
            CleanUp(PbEnvironment.Qa);
            FirebaseInstallations.Instance.Delete();
        }

        private static void CleanUp(PbEnvironment environment)
        {
            var firebaseInstallations = GetFirebaseInstallations(environment);
            firebaseInstallations?.Delete();
        }

        private static FirebaseInstallations GetFirebaseInstallations(PbEnvironment environment)
        {
            var app = GetFirebaseApp(environment);
            return app == null ? null : FirebaseInstallations.GetInstance(app);
        }

        /// <summary>
        /// A null token from either project becomes an empty string, which
        /// RegisterForPushNotifications ignores.
        /// </summary>
        private static async Task<string> GetInstanceToken()
        {
            string token;
            var app = GetFirebaseApp(PbEnvironment.Qa);
            if (app != null)
            {
                // The Qa app's FirebaseMessaging component is looked up by its Java class because
                // it is not the default instance.
                var clazz = Java.Lang.Class.FromType(typeof(FirebaseMessaging));
                var messaging = app.Get(clazz) as FirebaseMessaging;
                logger.Debug("Requested token from QA Firebase Project");
                token = (await messaging.GetToken().AsAsync<Java.Lang.String>())?.ToString();
                logger.Debug("Obtained token from QA Firebase Project");
            } else
            {
                logger.Debug("Requested token from Default Firebase Project");
                token = (await FirebaseMessaging.Instance.GetToken().AsAsync<Java.Lang.String>())?.ToString();
                logger.Debug("Obtained token from Default Firebase Project");
            }

            return token ?? string.Empty;
        }

        /// <summary>
        /// A missing key yields an empty string rather than throwing.
        /// </summary>
        public static string GetCurrentNotificationStringValue(string key) => _currentNotificationData.ContainsKey(key)
            ? string.Format("{0}",_currentNotificationData[key])
            : string.Empty;

        /// <summary>
        /// Empty, whitespace or non-integer text gives null, e.g. "12" gives 12 and "abc" or a
        /// missing key gives null.
        /// </summary>
        public static int? GetCurrentNotificationNullableIntValue(string key)
        {
            var currentValue = GetCurrentNotificationStringValue(key);
            return string.IsNullOrWhiteSpace(currentValue) ? (int?) null : int.TryParse(currentValue, out var intValue) ?
                (int?)intValue : null;
        }

        public static void ClearCurrentNotificationData()
        {
            _currentNotificationData.Clear();
        }

        /// <summary>
        /// FirebaseApp.GetInstance throws IllegalStateException for an app name that was never
        /// initialized; that becomes null, which callers read as no override app.
        /// </summary>
        public static FirebaseApp GetFirebaseApp(PbEnvironment environment)
        {
            try
            {
                return FirebaseApp.GetInstance(environment.ToFriendly());
            }
            catch (Java.Lang.IllegalStateException) //Firebase app not Initialized
            {
                return null;
            }
        }

        public async Task RegisterForPushNotifications()
        {
            var token = await GetInstanceToken();
            if (!string.IsNullOrEmpty(token))
            {
                FcmHelper.RegisterToken(_context, token);
            }
        }

        /// <summary>
        /// Cleanup runs on a thread-pool thread, so this returns before the token is cleared.
        /// </summary>
        public void UnregisterForPushNotifications(bool disable = false)
        {
            ThreadPool.QueueUserWorkItem((_) =>
            {
                CleanUp();
            });
        }

        /// <summary>
        /// Reads the stored token before overwriting it so the refreshed event can report both; the
        /// sender is the container's manager and may be null.
        /// </summary>
        public static void RegisterToken(string token)
        {
            var oldToken = FcmHelper.GetToken(_context);
            FcmHelper.RegisterToken(_context, token);

            var pushNotificationlManager = IoC.Container.TryGet<IPushNotificationManager>();
            _onTokenRefreshed?.Invoke(pushNotificationlManager, new PushNotificationTokenRefreshedEventArgs(oldToken, token));
        }


        public event PushNotificationTokenRefreshedEventHandler OnTokenRefreshed
        {
            add => _onTokenRefreshed += value;
            remove => _onTokenRefreshed -= value;
        }

        public event PushNotificationOpenedEventHandler OnNotificationOpened
        {
            add => _onNotificationOpened += value;
            remove => _onNotificationOpened -= value;
        }

        public event PushNotificationReceivedEventHandler OnNotificationReceived
        {
            add => _onNotificationReceived += value;
            remove => _onNotificationReceived -= value;
        }

        /// <summary>
        /// Read from preferences on each access; empty when no token is stored.
        /// </summary>
        public string CurrentToken => FcmHelper.GetToken(_context);
    }
}
