/*
 * Static entry points that set up push notifications, user dialogs and the FFImageLoading image
 * service for the Android app. Push setup first initializes the registration manager, then binds
 * the notification manager to the given activity and sets MainView as the notification activity
 * type. Image loading setup is guarded by a static flag, so repeated calls configure the image
 * service and the forms renderer only once. For example, SplashScreen calls it on every creation.
 */
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Forms.Platform;
using FFImageLoading.Helpers;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Logging;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications;
using Dranono.Mobile.Droid.Services.PushNotifications;
using System.Net.Http;
using Android.App;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.SiteConfig.Interfaces;
using Environment = Dranono.Mobile.Core.Common.Infrastructure.Environment.EnvironmentConfig;
using Dranono.Mobile.Droid.Services.Http;
using Dranono.Mobile.Core.Common.Infrastructure.Environment;

namespace Dranono.Mobile.Droid
{
    public static class Initializer
    {
        /// <summary>
        /// Set only after both the image service and the renderer are initialized. If a step throws
        /// part way, the flag stays false and a later call runs the whole setup again.
        /// </summary>
        private static bool _ffImageLoadingInitialized;

        public static void InitPushNotifications(Activity activity)
        {
            PushNotificationsRegistrationManager.Init();

            PushNotificationManager.Initialize(activity, false);
            PushNotificationManager.NotificationActivityType = typeof(Views.Common.MainView);
        }
        
        public static void InitDialogs(Activity activity)
        {
            UserDialogs.Init(activity);
        }
        public static void InitFFImageLoading()
        {
            if (_ffImageLoadingInitialized)
                return;

            // Resolves the MvvmCross log, so the IoC provider must already be set up when this
            // runs. The null check below attaches the logging adapter only when a log comes back.
            var log = Mvx.IoCProvider.Resolve<IMvxLog>();
            // The HTTP client for image downloads uses NonDisposingAndroidClientHandler, and every
            // verbose logging category is turned off.
            Configuration config = new()
                                   {
                                       HttpClient = new HttpClient(new NonDisposingAndroidClientHandler()),
                                       ClearMemoryCacheOnOutOfMemory = true,
                                       VerboseLogging = false,
                                       VerbosePerformanceLogging = false,
                                       VerboseMemoryCacheLogging = false,
                                       VerboseLoadingCancelledLogging = false
                                   };
            if (log != null)
                config.Logger = new ImageLoadingLogAdapter(log);
            
            ImageService.Instance.Initialize(config);
            // Runs after the image service has its configuration and before the flag is set.
            CachedImageRenderer.Init(true);

            _ffImageLoadingInitialized = true;
        }
    }
}
