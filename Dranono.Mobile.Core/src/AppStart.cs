using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.AppMessages;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Common.Helpers;
using Xamarin.Essentials;

namespace Dranono.Mobile.Core
{
    public class AppStart : MvxAppStart
    {
        /// <summary>
        /// Seconds; initialization taking strictly longer than this is reported by
        /// MonitorElaspedInitTime, so exactly 10.0 seconds is not reported.
        /// </summary>
        private const int LongRequestThreshold = 10;
        private readonly IAppMessagingCenter _appMessagingCenter;
        private readonly IConnectivityService _connectivityService;
        private readonly IMvxLog _logger;
        private readonly IDeviceService _deviceService;
        private readonly IEventTrackerService _eventTrackerService;

        public AppStart(IMvxApplication app, IMvxNavigationService mvxNavigationService,
            IAppMessagingCenter appMessagingCenter, IConnectivityService connectivityService,
            IMvxLog mvxLog, IDeviceService deviceService, IEventTrackerService eventTrackerService)
            : base(app, mvxNavigationService)
        {
            _appMessagingCenter = appMessagingCenter;
            _connectivityService = connectivityService;
            _logger = mvxLog;
            _deviceService = deviceService;
            _eventTrackerService = eventTrackerService;
        }

        /// <summary>
        /// On iOS the core initializer is not run from here, since only InitializationViewModel is
        /// navigated to; other platforms await the full PerformCoreInit flow.
        /// </summary>
        protected override Task NavigateToFirstViewModel(object hint = null)
        {
            if (_deviceService.IsiOS())
            {
                return NavigationService.Navigate<InitializationViewModel>();
            }

            return PerformCoreInit(_logger, NavigationService, _eventTrackerService);
        }

        /// <summary>
        /// Static and given its dependencies as parameters, so it uses no instance fields of
        /// AppStart. Any exception from initialization or navigation is caught and turned into a
        /// halted navigation rather than escaping the startup task.
        /// </summary>
        public static async Task PerformCoreInit(IMvxLog logger, IMvxNavigationService navigationService, IEventTrackerService eventTracker)
        {
            try
            {
                var coreInitializer = new CoreInitializer();

                var initStart = DateTime.UtcNow;
                var endReason = await coreInitializer.InitializeCore(null);
                // Timing is only recorded when InitializeCore returns; if it throws, control goes
                // to the catch block and no slow-start event is sent.
                MonitorElaspedInitTime(initStart, eventTracker);

                switch (endReason)
                {
                    case InitializeEndReason.Success:
                        await navigationService.Navigate<MainViewModel>();
                        break;
                    case InitializeEndReason.AppBlocked:
                        await navigationService.Navigate<AppBlockedViewModel>();
                        break;
                    // Every result other than Success and AppBlocked goes to the halted route,
                    // carrying the actual end reason so the halted screen receives it as
                    // "EndReason".
                    default:
                        var parameter = new Dictionary<string, object>
                                { { "EndReason", endReason } };
                        await
                            navigationService.Navigate<IDictionary<string, object>>("pba://halted", parameter);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message; the halted route then receives
                // InitializeEndReason.Exception instead of a value returned by the initializer.
                logger.ErrorException(string.Empty, ex);
                var parameter = new Dictionary<string, object>
                    { { "EndReason", InitializeEndReason.Exception } };
                await
                    navigationService.Navigate<IDictionary<string, object>>("pba://halted", parameter);
            }
        }

        /// <summary>
        /// Example: a start 12.5 seconds ago gives totalSeconds 12.5, which exceeds 10, so
        /// "SlowCoreInitialize" is tracked with ElaspedSeconds "12.5" and whether a WiFi profile is
        /// active; at 8 seconds nothing is sent.
        /// </summary>
        private static void MonitorElaspedInitTime(DateTime startedDateTime, IEventTrackerService eventTracker)
        {
            var totalSeconds = DateTime.UtcNow.Subtract(startedDateTime).TotalSeconds;
            if (totalSeconds > LongRequestThreshold)
            {
                // Reads the current connection profiles from Xamarin.Essentials at reporting time,
                // not at the time initialization started.
                var hasWifi = Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);

                var customDimensions = new Dictionary<string, string>
                {
                    {"HasWifi", hasWifi.ToString()},
                    {"ElaspedSeconds", totalSeconds.ToString()}
                };
                eventTracker.TrackEvent("SlowCoreInitialize", customDimensions);
            }
        }

        /// <summary>
        /// Both subscriptions are made before handing control to the base startup and returning its
        /// result.
        /// </summary>
        protected override Task<object> ApplicationStartup(object hint = null)
        {
            SubscribeMessagingCenter();
            SubscribeConnectionMonitor();

            return base.ApplicationStartup(hint);
        }

        /// <summary>
        /// A failed connectivity subscription is logged and tracked but not rethrown, so startup
        /// continues without connection change handling.
        /// </summary>
        private void SubscribeConnectionMonitor()
        {
            try
            {
                _connectivityService.SubscribeConnectivityChanged(ConnectivityChanged);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "SubscribeConnectionMonitor - SubscribeConnectivityChanged");
                var properties = new Dictionary<string, string>() {
                        { "TimeStamp", DateTime.Now.ToString() },
                        { "Message", ex.Message }
                    };
                _eventTrackerService.TrackException(ex, Services.Common.Enums.EventAreaTypes.Application,
                    "App.SubscribeConnectionMonitor", ex.Message, properties);
            }
        }

        /// <summary>
        /// Called on each connectivity change; the new state is always published, whether online or
        /// offline, and only the offline case also shows a six-second toast.
        /// </summary>
        private void ConnectivityChanged()
        {
            var isInternetConnected = _connectivityService.IsInternetConnected();
            _appMessagingCenter.PublishConnectivityChangedMessage(Application, isInternetConnected);

            if (!isInternetConnected)
            {
                // TryGet is used so that when no IMessageDialog is registered the toast is skipped
                // instead of failing.
                var dialog = IoC.Container.TryGet<IMessageDialog>();
                dialog?.ShowToast(
                    "You are now offline and some features will not work until you connect.",
                    TimeSpan.FromSeconds(6));
            }
        }

        /// <summary>
        /// Wires the native app's login and retry handlers to the messaging center, then
        /// initializes the user session and notification controllers; any failure in these steps is
        /// passed to ErrorHandler and stops the remaining steps.
        /// </summary>
        private void SubscribeMessagingCenter()
        {
            try
            {
                var nativeApp = Application as NativeApp;
                _appMessagingCenter.SubscribeToUserLoggedInMessage(nativeApp, nativeApp.HandleUserLogin);
                _appMessagingCenter.SubscribeToRetryingRequest(nativeApp, nativeApp.HandleRetryRequest);
                _appMessagingCenter.SubscribeToRetryingRequestEnded(nativeApp, nativeApp.HandleRetryRequestEnded);
                // These controllers are resolved and initialized only after the three
                // subscriptions have succeeded.
                IoC.Container.Get<IUserSessionController>().Init();
                IoC.Container.Get<INotificationsController>().Init();
            }
            catch (Exception e)
            {
                ErrorHandler.HandleUnexpectedError(e, string.Empty, string.Empty);
            }
        }
    }
}
