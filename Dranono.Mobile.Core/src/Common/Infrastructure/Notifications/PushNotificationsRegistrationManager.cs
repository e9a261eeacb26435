/*
 * Keeps the device's push token registered with the notification back end for logged-in users who
 * are not in demo mode. A static Init subscribes the container-resolved instance to login and
 * logout messages: login starts registration and logout cancels it. Token-refresh events from the
 * push manager unregister the old token and register the new one. Each register or unregister call
 * first cancels the previous operation of the same kind through its own CancellationTokenSource,
 * then runs the request on the thread pool. A failed registration is retried every three seconds
 * until cancelled, while a failed unregistration is only logged. With no device id given, the push
 * manager's current token is used, and nothing runs if that is blank.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.PushNotifications;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Notifications.Models.Domain.Request;
using Dranono.Mobile.Services.Notifications.Services;
using Dranono.Mobile.Services.Notifications.Services.Interfaces;
using Dranono.Mobile.Shared.Constants;
using Xamarin.Essentials;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications
{
    public class PushNotificationsRegistrationManager : IPushNotificationsRegistrationManager
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        private readonly INotificationRegistrationService _notificationRegistrationService;
        private readonly IPushNotificationManager _pushNotificationManager;
        
        private CancellationTokenSource _registerCancellationTokenSource;
        private CancellationTokenSource _unregisterCancellationTokenSource;

        /// <summary>
        /// Selects which of the two cancellation sources CancelTask replaces, so register and
        /// unregister work are cancelled independently.
        /// </summary>
        private enum RegistrationTaskType
        {
            Register = 0,
            Unregister = 1
        }

        /// <summary>
        /// Volatile static flag that lets a repeated Init purge the earlier subscriptions before
        /// adding new ones.
        /// </summary>
        private static volatile bool isInitialized = false;

        private static IPushNotificationsRegistrationManager _instance;
        /// <summary>
        /// Resolved lazily from the IoC container, so the static Init and its handlers act on the
        /// registered instance rather than any other one. Two threads can both resolve it, and the
        /// last Interlocked.Exchange wins.
        /// </summary>
        private static IPushNotificationsRegistrationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var instance = IoC.Container.Get<IPushNotificationsRegistrationManager>();
                    Interlocked.Exchange(ref _instance, instance);
                }

                return _instance;
            }
        }
        public  PushNotificationsRegistrationManager(INotificationRegistrationService notificationRegistrationService, IPushNotificationManager pushNotificationManager)
        {
            _notificationRegistrationService = notificationRegistrationService;
            _pushNotificationManager = pushNotificationManager;
            _pushNotificationManager.OnTokenRefreshed += OnTokenRefresh;
            // Both sources start uncancelled, so the first CancelTask cancels a token that no task
            // holds yet.
            _registerCancellationTokenSource = new CancellationTokenSource();
            _unregisterCancellationTokenSource = new CancellationTokenSource();
        }

        private void OnTokenRefresh(object source, PushNotificationTokenRefreshedEventArgs args)
        {
            // Reads the static logged-in user. A refresh while logged out or in demo mode does
            // nothing, and registration then depends on the next login message.
            if (AuthenticationHelper.LoggedInUser.IsLoggedIn && !AuthenticationHelper.LoggedInUser.IsDemoModeEnabled)
            {
                // Unregisters the old token only if it existed and differs from the new one. For
                // example, old "a" and new "b" start an unregister for "a" and a register for "b"
                // as two independent tasks, while equal tokens just re-register.
                if (!string.IsNullOrWhiteSpace(args.OldToken) && !args.OldToken.Equals(args.NewToken))
                {
                    UnregisterDevice(args.OldToken);
                }
                
                RegisterDevice(args.NewToken);
            }
        }

        /// <summary>
        /// Cancels the current source of the chosen kind if it is not already cancelled, then swaps
        /// in a new one. Tasks holding the old token stop at their next check, and the next spawn
        /// gets a live token.
        /// </summary>
        private void CancelTask(RegistrationTaskType registrationTaskType)
        {
            var tokenSource = registrationTaskType == RegistrationTaskType.Register ? 
                _registerCancellationTokenSource : 
                _unregisterCancellationTokenSource;
            
            if (!tokenSource.IsCancellationRequested)
            {
                tokenSource.Cancel();
            }

            if (registrationTaskType == RegistrationTaskType.Register)
            {
                _registerCancellationTokenSource = new CancellationTokenSource();
            }
            else
            {
                _unregisterCancellationTokenSource = new CancellationTokenSource();                
            }
        }

        private void SpawnRegisterDeviceTask(string deviceId)
        {
            var token = _registerCancellationTokenSource.Token;
            // A null or blank id falls back to the push manager's current token.
            var tokenToUse = string.IsNullOrWhiteSpace(deviceId) ? _pushNotificationManager.CurrentToken : deviceId;
            if (!string.IsNullOrWhiteSpace(tokenToUse))
            {
                // The token is captured before Task.Run, so a later CancelTask stops this attempt.
                // Task.Run skips the body if the token is already cancelled, and DoRegisterDevice
                // checks it once before sending. The continuation uses the same token, so after
                // cancellation the completion handler may not run at all.
                Task.Run(async () => await DoRegisterDevice(tokenToUse, token).ConfigureAwait(false), token)
                    .ContinueWith(task => { HandleRegisterDeviceTaskCompletion(task, token, tokenToUse); }, token);
            }
        }

        /// <summary>
        /// Runs after each attempt, and only a fault schedules a retry.
        /// </summary>
        private void HandleRegisterDeviceTaskCompletion(Task task, CancellationToken token, string deviceId)
        {
            if (task.IsFaulted)
            {
                logger.Warn("An error occurred while registering device.");
                if (task.Exception != null)
                {
                    logger.Error(task.Exception);
                }

                task.Dispose();

                // Retries only while this attempt's token is live. A newer RegisterDevice call or
                // a logout cancels it, which ends the stale retry chain.
                if (!token.IsCancellationRequested)
                {
                    // The delay also observes the token, and OnlyOnRanToCompletion drops the retry
                    // if cancellation cuts the wait short. The retry goes through RegisterDevice,
                    // which replaces the register source, so each retry is a fresh attempt with a
                    // new token and failures repeat every three seconds with no limit.
                    Task.Delay(TimeSpan.FromSeconds(3), token).ContinueWith(t => { ContinueWithRegisterDevice(t, deviceId); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                }
            }
            else if (task.IsCanceled)
            {
                logger.Debug("Register Device task was cancelled.");
            }
            else if (task.IsCompleted)
            {
                logger.Info("Register Device task completed successfuly.");
            }
        }
        
        private void ContinueWithRegisterDevice(Task task, string deviceId)
        {
            RegisterDevice(deviceId);
        }
        
        private async Task DoRegisterDevice(string deviceId, CancellationToken token)
        {
            // This single pre-send check is the only cancellation point, because the token is not
            // passed to the request.
            if (!token.IsCancellationRequested)
            {
                var request = new RegisterPushNotificationDeviceRequestModel()
                {
                    DeviceId = deviceId
                };
            
                var backgroundTaskJson = NotificationServiceOptionsHelper.BackgroundTaskJson(NotificatioServiceType.RestService);
                var response = await _notificationRegistrationService.RegisterDevice(backgroundTaskJson, request);
                // A non-success HTTP status is turned into an exception, so the continuation sees
                // a faulted task and retries.
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Failed to register device " + deviceId);
                }
            }
        }
        
        private void SpawnUnregisterDeviceTask(string deviceId)
        {
            var token = _unregisterCancellationTokenSource.Token;
            var tokenToUse = string.IsNullOrWhiteSpace(deviceId) ? _pushNotificationManager.CurrentToken : deviceId;
            if (!string.IsNullOrWhiteSpace(tokenToUse))
            {
                // Same pattern as registration, but HandleUnregisterDeviceTaskCompletion never
                // retries.
                Task.Run(async () => await DoUnregisterDevice(tokenToUse, token).ConfigureAwait(false), token)
                    .ContinueWith(HandleUnregisterDeviceTaskCompletion, token);
            }
        }
        
        /// <summary>
        /// Awaitable variant: runs DoUnregisterDevice directly instead of through Task.Run, and
        /// lets exceptions reach the caller instead of logging them.
        /// </summary>
        private async Task UnregisterDeviceTaskAsync(string deviceId)
        {
            var token = _unregisterCancellationTokenSource.Token;
            var tokenToUse = string.IsNullOrWhiteSpace(deviceId) ? _pushNotificationManager.CurrentToken : deviceId;
            if (!string.IsNullOrWhiteSpace(tokenToUse))
            {
                await DoUnregisterDevice(tokenToUse, token).ConfigureAwait(false);
            }
        }
        
        private void HandleUnregisterDeviceTaskCompletion(Task task)
        {
            if (task.IsFaulted)
            {
                logger.Warn("An error ocurred while unregistering device.");
                if (task.Exception != null)
                {
                    logger.Error(task.Exception);
                }

                task.Dispose();
            }
            else if (task.IsCanceled)
            {
                logger.Debug("Unregister Device task was cancelled.");
            }
            else if (task.IsCompleted)
            {
                logger.Info("Unregister Device task completed successfuly.");
            }
        }
        
        private async Task DoUnregisterDevice(string deviceId, CancellationToken token)
        {
            if (!token.IsCancellationRequested)
            {
                var backgroundTaskJson = NotificationServiceOptionsHelper.BackgroundTaskJson(NotificatioServiceType.RestService);
                // Unlike registration, the response is not checked, so only an exception from the
                // call itself marks the task faulted.
                await _notificationRegistrationService.UnregisterDevice(backgroundTaskJson, deviceId);
            }
        }

        /// <summary>
        /// Can be called more than once. It needs the messaging center and this manager registered
        /// in the IoC container, and any failure is logged and tracked rather than thrown.
        /// </summary>
        public static void Init()
        {
            try
            {
                var mc = IoC.Container.Get<IAppMessagingCenter>();

                if (isInitialized)
                {
                    // Removes the handlers added by an earlier Init, so each message is handled
                    // once.
                    mc.PurgeSubscriptionsForSubscriber(Instance);
                }

                mc.SubscribeToUserLoggedInMessage(Instance, user =>
                {
                    // Demo-mode users are skipped here, matching the check in OnTokenRefresh.
                    if (!user.UserModel.IsDemoModeEnabled)
                    {
                        Instance.RegisterDevice();
                    }
                    else
                    {
                        logger.Debug("Skipping device registration for Demo Mode");
                    }
                });
                // Logout only cancels pending registration work and does not unregister the
                // device. The cast is needed because CancelTask is private while Instance is typed
                // as the interface.
                mc.SubscribeToUserLoggedOutMessage(Instance, user =>
                {
                    (Instance as PushNotificationsRegistrationManager)?.CancelTask(RegistrationTaskType.Register);
                });
                isInitialized = true;
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                // The timestamp is local time in the current culture's default format.
                var attributes = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "TimeStamp", DateTime.Now.ToString() },
                    { "Message", ex.Message }
                };
                
                IoC.Container.Get<IEventTrackerService>().TrackException(ex, Services.Common.Enums.EventAreaTypes.Notifications, "PushNotificationsRegistrationManager.Init", ex.Message, attributes);
            }            
        }
        
        /// <summary>
        /// Leaving deviceId out registers the push manager's current token.
        /// </summary>
        public void RegisterDevice(string deviceId = null)
        {
            CancelTask(RegistrationTaskType.Register);
            SpawnRegisterDeviceTask(deviceId);
        }

        public void UnregisterDevice(string deviceId = null)
        {
            CancelTask(RegistrationTaskType.Unregister);
            SpawnUnregisterDeviceTask(deviceId);
        }
        
        /// <summary>
        /// Still cancels any pending fire-and-forget unregistration first, then awaits this one
        /// directly.
        /// </summary>
        public async Task UnregisterDeviceAsync(string deviceId = null)
        {
            CancelTask(RegistrationTaskType.Unregister);
            await UnregisterDeviceTaskAsync(deviceId);
        }
    }
}
