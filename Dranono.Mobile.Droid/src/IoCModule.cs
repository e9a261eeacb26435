/*
 * Registers Android implementations of shared service interfaces with the MvvmCross IoC container.
 * RegisterSingletons maps each interface to a single lazily built instance: it is constructed the
 * first time it is resolved, and every later consumer gets that same object. RegisterInstance uses
 * RegisterType, so each resolve constructs a new object. Both methods must run before anything
 * resolves these interfaces.
 */
using MvvmCross;
using MvvmCross.IoC;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.FirebasePlatform.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Droid.Services;
using Dranono.Mobile.Droid.Services.Authentication;
using Dranono.Mobile.Droid.Services.FirebasePlatform;
using Dranono.Mobile.Droid.Services.Http;
using Dranono.Mobile.Droid.Services.PushNotifications;
using Dranono.Mobile.Droid.Utils;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.PushNotifications;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.SiteConfig.Interfaces;
using Dranono.Mobile.Shared.Common.Infrastructure;

namespace Dranono.Mobile.Droid
{
    public static class IoCModule
    {
        /// <summary>
        /// Constructor dependencies of these services are resolved only on first request, not at
        /// registration. A service added here is shared, so any state it keeps is visible to every
        /// consumer.
        /// </summary>
        public static void RegisterSingletons()
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMessageDialog, MessageDialog>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IStoreActivityLauncher, StoreActivityLauncher>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IReviewRequestor, ReviewRequestor>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPushNotificationManager, PushNotificationManager>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPushNotificationHandler, AndroidPushNotificationHandler>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITextMeterUtil, TextMeterUtil>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFirebaseAppManager, FirebaseAppManager>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILocalLoggingService, LocalLoggingService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IToolbarItemBadgeService, ToolbarItemBadgeService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDeviceService, DeviceService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDeviceCalendar, DeviceCalendar>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IEventTrackerService, EventTrackerService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFormsPlatformAccessService, FormsPlatformAccessService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFirebaseRemoteConfig, FirebaseRemoteConfigService>();
        }

        /// <summary>
        /// Despite the method name, these registrations are per-resolve. Two Resolve calls for
        /// IPlatformClientHandler, for example, yield two separate handler objects, so these types
        /// must not rely on state kept between resolutions.
        /// </summary>
        public static void RegisterInstance()
        {
            Mvx.IoCProvider.RegisterType<IPlatformClientHandler, PlatformClientHandler>();
            Mvx.IoCProvider.RegisterType<IRetryRequestUpdater, RetryRequestUpdater>();
            Mvx.IoCProvider.RegisterType<IBadgeService, BadgeService>();
            Mvx.IoCProvider.RegisterType<IPopupNavigation, PopupNavigationDroid>();
            Mvx.IoCProvider.RegisterType<IScreenHelper, ScreenHelperDroid>();
            Mvx.IoCProvider.RegisterType<IStatusBarService, StatusBarService>();
            Mvx.IoCProvider.RegisterType<IVersionService, VersionService>();
            Mvx.IoCProvider.RegisterType<IPdfHandler, PdfHandler>();
            Mvx.IoCProvider.RegisterType<IInternalFileStorageUtil, InternalFileStorageUtil>();
            Mvx.IoCProvider.RegisterType<ICryptoService, CryptoService>();
            Mvx.IoCProvider.RegisterType<ILoginCryptoService, LoginCryptoService>();
            Mvx.IoCProvider.RegisterType<IFormsPropertyStoreService, FormsPropertyStoreService>();
        }
    }
}
