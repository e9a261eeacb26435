/*
 * Keeps a per-user local cache of notifications in step with a remote notifications service,
 * answers unread counts and read, unread and delete requests against it, and opens the screen that
 * matches a tapped notification. Init subscribes to login and logout messages. On login the
 * services are resolved, the cache is opened for that user with its stored fetch date, and a
 * background loop fetches pages now and again every five minutes; on logout both token sources are
 * cancelled and the cache is closed. Every fetch sends the last fetch date as a filter, merges the
 * returned items through ProcessNotifications, and advances the stored date from what it saw. The
 * core service field must be set, by login or ResolveTestServices, before any fetch or mark call.
 */
using FFImageLoading;
using MvvmCross;
using Newtonsoft.Json;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.Constants;
using Dranono.Mobile.Core.Common.Extensions;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Core.WebViews;
using ELDALIA.Mobile.PushNotifications.Contract.Data;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications.Data;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.Notifications.Enums;
using Dranono.Mobile.Services.Notifications.Models.Domain.Response;
using Dranono.Mobile.Services.Notifications.Services;
using Dranono.Mobile.Services.Notifications.Services.Interfaces;
using Dranono.Mobile.Services.Offers.Extensions;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Extensions;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Extensions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using Refit;
using System;
using System.Collections.Generic;
using Dranono.Mobile.Shared;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications
{
    /// <summary>
    /// Single owner of the notification cache's content for the signed-in user: all adds, updates
    /// and removals made from server data go through this class, and it announces changes through
    /// the app messaging center.
    /// </summary>
    public class NotificationsController : INotificationsController
    {
        private readonly INotificationCacheStorageService _notificationCache;
        private readonly INavigationService _navigationService;
        private readonly IAppMessagingCenter _appMessagingCenter;
        private readonly IMessageDialog _messageDialog;
        private readonly IDeviceService _deviceService;
        private readonly IEventTrackerService _eventTrackerService;
        private readonly IUrlProvider _urlProvider;
        private readonly IPropertyService _propertyService;
        private readonly IComplianceSalesService _complianceSalesService;

        private static readonly NLog.ILogger logger = NLog.LogManager.GetCurrentClassLogger();
	    
        /// <summary>
        /// Not injected through the constructor; it is null until ResolveServices runs at login or
        /// ResolveTestServices sets it, so fetch and mark calls made before then fail.
        /// </summary>
        private INotificationsCoreService _notificationsCoreService;
        private IPropertyDetailService _propertyDetailService;

        /// <summary>
        /// Filter sent with each request; it is restored from the cache at login, moved forward and
        /// persisted as pages are processed, and reset to null on logout or when the cache fails to
        /// open.
        /// </summary>
        private DateTime? _lastFetchDate;

        /// <summary>
        /// Token source for background page fetches. A task takes the token current when it is
        /// spawned, so cancelling and replacing this source stops tasks already running without
        /// affecting ones started afterwards.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Gates the five-minute repeat started at login; cancelling it makes the next timer tick
        /// stop the repeat.
        /// </summary>
        private CancellationTokenSource _continuousCTS;

        /// <summary>
        /// Lets Init be called more than once: a repeat call purges this object's subscriptions
        /// first, so the login and logout handlers are not registered twice.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Keys of the property bag sent with each tracked exception, alongside TimeStampKey.
        /// </summary>
        private const string MessageKey = "Message";
        private const string TimeStampKey = "TimeStamp";

        /// <summary>
        /// Both token sources are created here, so the Cancel calls in FetchNotifications and
        /// CleanUpForUser never run against a null source.
        /// </summary>
        public NotificationsController(
            INotificationCacheStorageService notificationCache,
            INavigationService navigationService,
            IAppMessagingCenter appMessagingCenter,
            IMessageDialog messageDialog,
            IDeviceService deviceService,
            IEventTrackerService eventTrackerService,
            IUrlProvider urlProvider,
            IPropertyService propertyService,
            IComplianceSalesService complianceSalesService)
        {
            _notificationCache = notificationCache;
            _navigationService = navigationService;
            _appMessagingCenter = appMessagingCenter;
            _messageDialog = messageDialog;
            _deviceService = deviceService;
            _eventTrackerService = eventTrackerService;
            _urlProvider = urlProvider;
            _propertyService = propertyService;
            _complianceSalesService = complianceSalesService;
            _cts = new CancellationTokenSource();
            _continuousCTS = new CancellationTokenSource();
        }

        public static string NotificationsUpdatedMessage = "NotificationsUpdated";
        public static string RefreshNotificationsMessage = "RefreshNotifications";

        /// <summary>
        /// Read by NavigateToMessage on iOS only: when set, a message notification with no numeric
        /// property id invokes it instead of pushing the thread list.
        /// </summary>
        public Action NavigateToMessagesTabAction { get; set; } = null;

        /// <summary>
        /// Must run before any login message is published, since the per-user setup in InitForUser
        /// is reached only through the subscription made here.
        /// </summary>
        public void Init()
        {
            if (_isInitialized)
            {
                _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
            }
                
            _appMessagingCenter.SubscribeToUserLoggedInMessage(this, HandleInitForUser);
            _appMessagingCenter.SubscribeToUserLoggedOutMessage(this, HandleCleanUpForUser);

            _isInitialized = true;
        }

        private void HandleCleanUpForUser(Core.Common.Infrastructure.AppMessages.LoggedOutMesage obj)
        {
            CleanUpForUser();
        }

        /// <summary>
        /// InitForUser opens the cache before PerformHouseKeeping queries it. The background fetch
        /// has already been spawned by then, so housekeeping may run while the first page is being
        /// merged.
        /// </summary>
        private void HandleInitForUser(Core.Common.Infrastructure.AppMessages.LoggedInMessage obj)
        {
            InitForUser(obj.UserModel);
            PerformHouseKeeping();
        }

        /// <summary>
        /// Refreshes from the server first, then builds one view model per cached item. Sorting by
        /// IsNotRead descending puts unread before read, and within each group the newest DateSent
        /// comes first. Example: A unread from Monday, B read from Tuesday and C unread from
        /// Wednesday come out as C, A, B.
        /// </summary>
        public async Task<ICollection<NotificationItemViewModel>> GetNotifications()
        {
            var viewModels = new List<NotificationItemViewModel>();

            await FetchNotifications();
            await MapToListViewModel(viewModels);

            return viewModels.OrderByDescending(n => n.IsNotRead).ThenByDescending(n => n.DateSent).ToList();
        }

        /// <summary>
        /// Works only on notifications already cached: an unknown id returns false with no server
        /// call. The server is updated first and the cache changes only after a success status, so
        /// a failed call leaves local and remote read state matching.
        /// </summary>
        public async Task<bool> ToggleNotificationIsRead(string notificationId, bool isRead)
        {
            var notification = _notificationCache.Get(notificationId);

            if (notification != null)
            {
                // Describes the caller's task to the core notifications service; the same helper
                // call is repeated by every foreground request in this class.
                string userTaskJson = NotificationServiceOptionsHelper.UserTaskJson(NotificatioServiceType.NotificationCore);

                ApiResponse<string> response;

                if (isRead)
                {
                    response = await _notificationsCoreService.MarkNotificationAsRead(userTaskJson, notificationId);
                }
                else
                {
                    response = await _notificationsCoreService.MarkNotificationAsUnRead(userTaskJson, notificationId);
                }

                if (!response.IsSuccessStatusCode)
                {
                    // Only the inner exception is logged; a failure without one returns false
                    // silently.
                    if (response.Error.InnerException != null)
                    {
                        logger.Error(response.Error.InnerException, response.Error.Message);
                    }

                    return false;
                }

                notification.IsRead = isRead;
                _notificationCache.AddOrUpdate(notification);
                PersistCache();
                
                // Both messages go out: one says the cached data changed, the other asks screens
                // to reload their lists.
                _appMessagingCenter.PublishNotificationsUpdatedMessage(this);
                _appMessagingCenter.PublishNotificationsRefreshRequiredMessage(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends one request for the whole list. On success only the ids found in the cache are
        /// flipped to read; ids the cache does not hold are ignored locally. An empty list still
        /// makes the request, so the callers in this class check for items first.
        /// </summary>
        public async Task<bool> MarkAllNotificationAsRead(IEnumerable<string> notificationIdList)
        {
            string userTaskJson = NotificationServiceOptionsHelper.UserTaskJson(NotificatioServiceType.NotificationCore);

            var response = await _notificationsCoreService.MarkAllNotificationsAsRead(userTaskJson, notificationIdList);

            if (response.IsSuccessStatusCode)
            {
                var cachedNotifications = _notificationCache.Get(notificationIdList);

                foreach (var n in cachedNotifications)
                {
                    n.IsRead = true;
                }

                _notificationCache.AddOrUpdate(cachedNotifications);

                PersistCache();

                _appMessagingCenter.PublishNotificationsUpdatedMessage(this);
                _appMessagingCenter.PublishNotificationsRefreshRequiredMessage(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The local removal comes first and does not depend on the service response, which is
        /// awaited but not inspected. Only the updated message is published, not the refresh
        /// request that the read toggles send.
        /// </summary>
        public async Task DeleteNotification(string notificationId)
        {
            _notificationCache.Remove(notificationId);

            string userTaskJson = NotificationServiceOptionsHelper.UserTaskJson(NotificatioServiceType.NotificationCore);

            await _notificationsCoreService.DeleteNotification(userTaskJson, notificationId);

            PersistCache();
            _appMessagingCenter.PublishNotificationsUpdatedMessage(this);
        }

        /// <summary>
        /// Returns zero whenever the cache reports it is not initialised, for example before the
        /// first login has opened it, instead of querying it.
        /// </summary>
        public int GetUnreadCount(NotificationType notificationType)
        {
            if (_notificationCache.IsInitialised)
            {
                return _notificationCache.Count(n => n.TypeOfNotification == notificationType
                                                     && !n.IsRead);
            }

            return 0;
        }

        /// <summary>
        /// Same guard as GetUnreadCount, but counts unread items of every type.
        /// </summary>
        public int GetUnreadNotificationsCount()
        {
            if (_notificationCache.IsInitialised)
            {
                return _notificationCache.Count(n => !n.IsRead);
            }

            return 0;
        }

        /// <summary>
        /// Returns true only after navigating for one of the five handled types. A cache miss
        /// triggers one incremental fetch and one retry; if the id is still unknown, or the type is
        /// any other enum value, it returns false without navigating. JSON errors while reading the
        /// stored payload are not caught here.
        /// </summary>
        public async Task<bool> ViewItem(string notificationId)
        {
            var isRedirected = false;

            var notification = _notificationCache.Get(notificationId);

            if (notification == null)
            {
                // Re query the service to try get more recent data
                await FetchNotifications();
                notification = _notificationCache.Get(notificationId);
            }

            if (notification != null)
            {
                switch (notification.TypeOfNotification)
                {
                    case NotificationType.Viewing:
                        // The payload may deserialize to null; NavigateToViewing treats null data
                        // as a plain appointments visit.
                        var viewingData = JsonConvert.DeserializeObject<ViewingNotificationData>(notification.MessageJSONData);
                        await NavigateToViewing(viewingData);
                        isRedirected = true;
                        break;
                    case NotificationType.Offer:
                        var offerData = JsonConvert.DeserializeObject<OfferNotificationData>(notification.MessageJSONData);
                        // The zone string was filled in by FetchPropertyData; the parsed zone is
                        // used when offer groups are mapped, so offer times show in the property's
                        // zone.
                        var timeZone = IanaTimeZone.NotSet;
                        IanaTimeZoneExtensions.TryParse(notification.PropertyTimeZone, out timeZone);
                        await NavigateToOffer(offerData, timeZone);
                        isRedirected = true;
                        break;
                    case NotificationType.Message:
                        var messageData = JsonConvert.DeserializeObject<MessageNotificationData>(notification.MessageJSONData);
                        // The cached address is passed through so the chat screen can show it
                        // without another lookup.
                        await NavigateToMessage(messageData, notification.PropertyAddress);
                        isRedirected = true;
                        break;
                    case NotificationType.Feedback:
                        var feedbackData = JsonConvert.DeserializeObject<FeedbackNotificationData>(notification.MessageJSONData);
                        await NavigateToFeedback(feedbackData);
                        isRedirected = true;
                        break;
                    case NotificationType.ValuationReportReady:
                        var valuationData = JsonConvert.DeserializeObject<ValuationNotificationData>(notification.MessageJSONData);
                        await NavigateToPreActivePropertyDetail(valuationData);
                        isRedirected = true;
                        break;
                }
            }

            return isRedirected;
        }

        /// <summary>
        /// Opens the first feedback tab with the given feedback and property preselected. int.Parse
        /// throws FormatException for a non-numeric PropertyId, and that exception reaches the
        /// caller of ViewItem.
        /// </summary>
        private async Task NavigateToFeedback(FeedbackNotificationData feedbackData)
        {
            var parameters = new Dictionary<string, object>
            {
                {"SelectedTabIndex", 0},
                {"InitialFeedbackId", feedbackData.FeedbackId},
                {"InitialPropertyId", int.Parse(feedbackData.PropertyId)}
            };

            await _navigationService.Navigate<FeedbackListViewModel>(parameters);
        }

        /// <summary>
        /// SenderId is parsed with int.Parse before any branch, so a non-numeric sender id throws
        /// even on the fallback path. A numeric property id opens the chat thread with that sender;
        /// anything else falls back to the message list.
        /// </summary>
        private async Task NavigateToMessage(MessageNotificationData messageData, string propertyAddress)
        {
            _messageDialog.ShowLoadingDialog(string.Empty);
            var senderId = int.Parse(messageData.SenderId);

            if (int.TryParse(messageData.PropertyId, out var propertyId))
            {
                var parameters = new Dictionary<string, object>
                {
                    {"IsPushNotification", true},
                    {"PropertyId", propertyId},
                    {"PropertyAddress", propertyAddress},
                    {"OtherPartyId", senderId},
                    {"OtherPartyName", messageData.SenderFullName}
                };

                _messageDialog.HideLoadingDialog();
                await _navigationService.Navigate<ChatViewModel>(parameters);
            }
            else
            {
                _messageDialog.HideLoadingDialog();

                // On iOS with the action set, the action is invoked and no navigation call is
                // made; every other case pushes the thread list view model.
                if (_deviceService.IsiOS() && NavigateToMessagesTabAction != null)
                {
                    NavigateToMessagesTabAction.Invoke();
                }
                else
                {
                    await _navigationService.Navigate<MessagesThreadListViewModel>();
                }
            }
        }

        /// <summary>
        /// A NewFeedback subtype opens the second feedback tab. Every other case, including null
        /// data, picks an appointments tab: Cancelled goes to History, Request and Declined to
        /// Requests, and anything else to Upcoming.
        /// </summary>
        private async Task NavigateToViewing(ViewingNotificationData viewingData)
        {
            if (viewingData != null && viewingData.Subtype == ViewingSubtype.NewFeedback)
            {
                var parameters = new Dictionary<string, object>
                {
                    {"SelectedTabIndex", 1}
                };

                await _navigationService.Navigate<FeedbackListViewModel>(parameters);
            }
            else
            {
                var indexToNavigate = viewingData?.Subtype switch
                {
                    ViewingSubtype.Cancelled => AppointmentsListViewModel.TabIndexes.History,
                    ViewingSubtype.Request => AppointmentsListViewModel.TabIndexes.Requests,
                    ViewingSubtype.Declined => AppointmentsListViewModel.TabIndexes.Requests,
                    _ => AppointmentsListViewModel.TabIndexes.Upcoming
                };

                var parameters = new Dictionary<string, object>
                {
                    {"SelectedTabIndex", (int)indexToNavigate}
                };

                await _navigationService.Navigate<AppointmentsListViewModel>(parameters);
            }
        }

        /// <summary>
        /// The offer service is resolved from the container on each call. A PropertyId that fails
        /// to parse leaves 0, so for example "abc" gives 0 and offers for all properties are
        /// requested instead of one. The offer is found by matching the group Id against OfferId
        /// after mapping with the property's zone.
        /// </summary>
        private async Task NavigateToOffer(OfferNotificationData offerData, IanaTimeZone propertyTimeZone)
        {
            _messageDialog.ShowLoadingDialog();
            IOfferService offerService = Mvx.IoCProvider.Resolve<IOfferService>();
            int.TryParse(offerData.PropertyId, out var offerDataPropertyId);
            var offerResponse = offerDataPropertyId > 0 ? await offerService.GetOffers(offerDataPropertyId) : await offerService.GetOffers();

            if (offerResponse.IsSuccessStatusCode && offerResponse.Content != null)
            {
                // Offer groups are mapped with the property's time zone, and the first group whose
                // Id equals the notification's OfferId is the one opened.
                var offer = OffersResponseModelExtensions.MapToOfferGroups(offerResponse.Content, propertyTimeZone)
                    .FirstOrDefault(x => x.Id == offerData.OfferId);
                if (offer != null)
                {
                    _messageDialog.HideLoadingDialog();
                    await Navigator.NavigateToOffer(offer);
                    return;
                }
            }

            // we have not successfully got a valid offer to navigate to, fall over to fail safe to offers page
            _messageDialog.HideLoadingDialog();
            // Reached for a failed response, empty content or no matching group. The user is told,
            // the ids and subtype are tracked, and the offers list opens so the tap still lands
            // somewhere.
            await _messageDialog.AlertAsync("Offer notification not available");

            var properties = new Dictionary<string, string>
            {
                {"OfferId", offerData.OfferId.ToString()},
                {"PropertyId", offerData.PropertyId},
                {"SubType", offerData.Subtype.ToString()}
            };

            _eventTrackerService.TrackEvent("CouldNotActionOfferNotification", properties);
            await _navigationService.Navigate<OffersListTabsViewModel>();
        }

        /// <summary>
        /// Needs a numeric PropertyId and a loadable pre-active property; either failure shows an
        /// alert, but only the non-numeric case tracks an event. The three compliance checks run
        /// one after another, and each yields false on any failure, which feeds straight into the
        /// two flags below.
        /// </summary>
        private async Task NavigateToPreActivePropertyDetail(ValuationNotificationData valuationData)
        {
            if (int.TryParse(valuationData.PropertyId, out var propertyId))
            {
                var propertyModel = await LoadPreactivePropertyModel(propertyId);
                if (propertyModel == null)
                {
                    await _messageDialog.AlertAsync("Valuation report notification is not available");
                    return;
                }
                var recordExists = await CheckPropertyComplianceRecordExists(propertyId);
                var customerDetailsConfirmation = await CheckCustomerDetailsConfirmationRequired(propertyId);
                var preActiveRegionActive = await CheckRegionRequiresCompliance(propertyId);

                // Example: recordExists true, HasOwnershipStatus false and ToLet false give true,
                // because a missing ownership status alone is enough. Any to-let property gives
                // false whatever the other values are.
                var shouldShowComplianceChecks =
                    (!recordExists || !propertyModel.HasOwnershipStatus) && !propertyModel.ToLet;
                // All three conditions must hold. Example: region active and confirmation
                // required, but ToLet true, gives false.
                var shouldShowConfirmMyDetails = preActiveRegionActive && customerDetailsConfirmation && !propertyModel.ToLet;
                var url = _urlProvider.WebsitePreactiveProperties(propertyModel, shouldShowComplianceChecks,
                    shouldShowConfirmMyDetails);

                // The page opens in the native web view with link redirection and the web view
                // parameter enforced, under the pre-active properties flow.
                var parameters = new Dictionary<string, object>
                {
                    {"PageTitle", "Property"},
                    {"Url", url},
                    {"EnableNativeLinkRedirection", true},
                    {"EnforceIsWebviewParameter", true},
                    {"WebViewFlowType", WebViewFlow.PreActiveProperties}
                };

                await _navigationService.Navigate<NativeWebViewModel>(parameters);
            }
            else
            {
                await _messageDialog.AlertAsync("Valuation report notification is not available");

                var properties = new Dictionary<string, string>
                {
                    {"ValuationId", valuationData.ValuationId.ToString()},
                    {"PropertyId", valuationData.PropertyId},
                    {"SubType", valuationData.Subtype.ToString()}
                };

                _eventTrackerService.TrackEvent("CouldNotActionValuationReportNotification", properties);
            }
        }

        /// <summary>
        /// Returns the boolean content of a successful response. A null response, a non-success
        /// status or any thrown exception yields false, and the failure is tracked under the
        /// compliance area when an exception is available. CheckPropertyComplianceRecordExists and
        /// CheckCustomerDetailsConfirmationRequired follow the same pattern against other
        /// endpoints.
        /// </summary>
        private async Task<bool> CheckRegionRequiresCompliance(int propertyId)
        {
            try
            {
                var userTaskJson = ComplianceSalesServiceOptionsHelper.UserTaskJson;

                var getSalesRegionDataResponse = await _complianceSalesService.GetPropertyRegionCheckResult(userTaskJson, propertyId);

                if (getSalesRegionDataResponse is null || !getSalesRegionDataResponse.IsSuccessStatusCode)
                {
                    // FailedException may return nothing for a plain non-success status; in that
                    // case nothing is tracked and false is still returned.
                    var exception = getSalesRegionDataResponse.FailedException();
                    if (exception != null)
                    {
                        _eventTrackerService.TrackException(exception, EventAreaTypes.Compliance, "PropertyRequiresPreActiveConfirmation", null, AppGlobals.ToDictionary(true));
                    }

                    return false;
                }

                return getSalesRegionDataResponse.Content;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Compliance, "PropertyRequiresPreActiveConfirmation", null, AppGlobals.ToDictionary(true));

                return false;
            }
        }

        /// <summary>
        /// Result feeds shouldShowComplianceChecks; any failure reads as no record, which makes the
        /// checks show unless the property is to let.
        /// </summary>
        private async Task<bool> CheckPropertyComplianceRecordExists(int propertyId)
        {
            try
            {
                var userTaskJson = ComplianceSalesServiceOptionsHelper.UserTaskJson;

                var getComplianceRecordResponse =
                    await _complianceSalesService.GetPropertyComplianceRecordExists(userTaskJson, propertyId);

                if (getComplianceRecordResponse is null || !getComplianceRecordResponse.IsSuccessStatusCode)
                {
                    var exception = getComplianceRecordResponse.FailedException();
                    if (exception != null)
                    {
                        _eventTrackerService.TrackException(exception, EventAreaTypes.Compliance, "PropertyComplianceRecordExists", null, AppGlobals.ToDictionary(true));
                    }
                    
                    return false;
                }

                return getComplianceRecordResponse.Content;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Compliance, "PropertyComplianceRecordExists", null, AppGlobals.ToDictionary(true));

                return false;
            }
        }

        /// <summary>
        /// Result feeds shouldShowConfirmMyDetails; any failure reads as no confirmation required,
        /// which hides that step.
        /// </summary>
        private async Task<bool> CheckCustomerDetailsConfirmationRequired(int propertyId)
        {
            try
            {
                var userTaskJson = ComplianceSalesServiceOptionsHelper.UserTaskJson;

                var getCustomerDetailsConfirmationResponse =
                    await _complianceSalesService.GetCustomerDetailsConfirmationRequired(userTaskJson, propertyId);

                if (getCustomerDetailsConfirmationResponse is null || !getCustomerDetailsConfirmationResponse.IsSuccessStatusCode)
                {
                    var exception = getCustomerDetailsConfirmationResponse.FailedException();
                    if (exception != null)
                    {
                        _eventTrackerService.TrackException(exception, EventAreaTypes.Compliance, "PropertyCustomerDetailsConfirmation", null, AppGlobals.ToDictionary(true));    
                    }
                    
                    return false;
                }

                return getCustomerDetailsConfirmationResponse.Content;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Compliance, "PropertyCustomerDetailsConfirmation", null, AppGlobals.ToDictionary(true));

                return false;
            }
        }

        /// <summary>
        /// Returns null only when the content is null and the status is not a success. A success
        /// with null content, or a failure that still carries content, goes on to the mapping call,
        /// and any exception thrown there is caught, tracked and turned into null.
        /// </summary>
        private async Task<PropertyPreactiveModel> LoadPreactivePropertyModel(int propertyId)
        {
            try
            {
                var userTaskJson = PropertyServiceOptionsHelper.UserTaskJson;
                var apiResponse = await _propertyService.GetPreactivePropertyDetails(userTaskJson, propertyId);

                if (apiResponse.Content is null && !apiResponse.IsSuccessStatusCode)
                {
                    var exception = apiResponse.FailedException();
                    if (exception != null)
                    {
                        _eventTrackerService.TrackException(exception, EventAreaTypes.Compliance, "LoadPropertyPreactiveModel", null, AppGlobals.ToDictionary(true));    
                    }
                    
                    return null;
                }

                return apiResponse.Content.MapToPropertyPreactive();
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Compliance, "LoadPropertyPreactiveModel", null, AppGlobals.ToDictionary(true));

                return null;
            }
        }

        /// <summary>
        /// Filters the cache in memory; no server call is made.
        /// </summary>
        private IEnumerable<NotificationDataModel> GetUnreadNotificationsByType(NotificationType notificationType)
        {
            return _notificationCache.Get(n => n.IsRead == false && n.TypeOfNotification == notificationType);
        }

        /// <summary>
        /// Matches on string equality of the stored ids. Example: propertyId 42 and senderId 7
        /// match a payload with PropertyId "42" and SenderId "7", but not "042". All matches are
        /// marked in one batched call, and only when there is at least one.
        /// </summary>
        public async Task FindUnreadMessageNotificationsAndMarkAsRead(int propertyId, int senderId)
        {
            var propertyIdAsString = propertyId.ToString();
            var unreadMsgNotificationCollection = GetUnreadNotificationsByType(NotificationType.Message);
            var messageNotificationsToMarkRead = new List<string>();
            foreach (var notification in unreadMsgNotificationCollection)
            {
                var messageData = JsonConvert.DeserializeObject<MessageNotificationData>(notification.MessageJSONData);
                if ((messageData.PropertyId != null &&
                     messageData.PropertyId.Equals(propertyIdAsString)) &&
                    messageData.SenderId != null &&
                    messageData.SenderId.Equals(senderId.ToString()))
                {
                    messageNotificationsToMarkRead.Add(notification.NotificationId);
                }
            }
            if (messageNotificationsToMarkRead.Any())
            {
                await MarkAllNotificationAsRead(messageNotificationsToMarkRead);
            }
        }

        /// <summary>
        /// A bookingId of 0 ends the call before any scan. Each match is toggled on its own, so
        /// every match costs one server call and one pair of published messages. A null cache entry
        /// ends the scan, while a null payload just skips to the next item.
        /// </summary>
        public async Task FindUnreadViewingNotificationsAndMarkAsRead(int propertyId, int bookingId)
        {
            if (bookingId == 0)
            {
                return;
            }

            var propertyIdAsString = propertyId.ToString();
            var unreadNotifications = GetUnreadNotificationsByType(NotificationType.Viewing);

            foreach (var notification in unreadNotifications)
            {
                if (notification == null)
                {
                    break;
                }

                var viewingData = JsonConvert.DeserializeObject<ViewingNotificationData>(notification.MessageJSONData);

                if (viewingData == null)
                {
                    continue;
                }

                // The property id is compared as a string and the booking id as a nullable int; a
                // payload with no BookingId never matches.
                if (viewingData.PropertyId != null
                    && viewingData.PropertyId
                        .Equals(propertyIdAsString)
                    && viewingData.BookingId != (int?)null
                    && viewingData.BookingId == bookingId)
                {
                    await ToggleNotificationIsRead(notification.NotificationId, true);
                }
            }
        }

        /// <summary>
        /// Returns the first unread feedback notification in cache order whose property and
        /// feedback ids match, or null; nothing is marked as read.
        /// </summary>
        public NotificationDataModel FindFirstUnreadFeedbackNotification(int propertyId, int feedbackId)
        {
            var propertyIdAsString = propertyId.ToString();
            var unreadFeedbackNotificationCollection =
                GetUnreadNotificationsByType(NotificationType.Feedback);
            NotificationDataModel notification = null;
            foreach (var n in unreadFeedbackNotificationCollection)
            {
                var feedbackData = JsonConvert.DeserializeObject<FeedbackNotificationData>(n.MessageJSONData);
                if (feedbackData.PropertyId != null && feedbackData.PropertyId.Equals(propertyIdAsString) &&
                    feedbackData.FeedbackId == feedbackId)
                {
                    notification = n;
                    break;
                }
            }

            return notification;
        }

        /// <summary>
        /// Same lookup as the feedback version, for offers matched by property id and OfferId.
        /// </summary>
        public NotificationDataModel FindFirstUnreadOfferNotification(int propertyId, int offerId)
        {
            var propertyIdAsString = propertyId.ToString();
            var unreadFeedbackNotificationCollection = GetUnreadNotificationsByType(NotificationType.Offer);
            NotificationDataModel notification = null;
            foreach (var n in unreadFeedbackNotificationCollection)
            {
                var offerData = JsonConvert.DeserializeObject<OfferNotificationData>(n.MessageJSONData);
                if (offerData.PropertyId != null && offerData.PropertyId.Equals(propertyIdAsString) &&
                    offerData.OfferId == offerId)
                {
                    notification = n;
                    break;
                }
            }
            return notification;
        }

        /// <summary>
        /// Cancels any page task started from the current source and installs a new one, so this
        /// foreground fetch supersedes pages still in flight. Only the first page is fetched here;
        /// the remaining pages run in a background task.
        /// </summary>
        public async Task FetchNotifications()
        {
            if (!_cts.IsCancellationRequested)
            {
                _cts.Cancel();
                _cts = new CancellationTokenSource();
            }

            var userTaskJson = NotificationServiceOptionsHelper.UserTaskJson(NotificatioServiceType.NotificationCore);

            // The date is captured before processing because UpdateFetchDate moves _lastFetchDate
            // after the first page. The later pages must use the same filter as the first, so they
            // receive this captured value.
            var requestFetchDate = _lastFetchDate;
            var response = await _notificationsCoreService.GetNotifications(userTaskJson, requestFetchDate);

            if (response.Content != null && response.Content.Notifications != null)
            {
                // Taken before the items are merged and compared later in AdjustFetchDate with the
                // fetch date those items set.
                var stamp = DateTime.UtcNow;

                // Items are merged even when the status is not a success, as long as content came
                // back, but the fetch date moves only on a success.
                var (filterUpdateTime, refreshRequired) = await ProcessNotifications(response.Content.Notifications);

                if (response.IsSuccessStatusCode)
                {
                    UpdateFetchDate(filterUpdateTime);
                    if (response.Content.PageCount > 1)
                    {
                        // Example: PageIndex 0 and PageCount 3 spawn a task that fetches pages 1
                        // and 2, each with the date captured above.
                        var startIndex = response.Content.PageIndex + 1;
                        SpawnFetchNotificationsTask(startIndex,
                            pageCount: response.Content.PageCount,
                            lastFetchDate: requestFetchDate);
                    }
                    else if (filterUpdateTime.HasValue)
                    {
                        // Only for a single page that carried items: the fetch date is nudged one
                        // second past the last item's update time.
                        AdjustFetchDate(stamp);
                    }
                }
            }
        }

        /// <summary>
        /// Existing and deleted items are removed, existing live items are updated, and new live
        /// items are added with their property details. New items already flagged deleted are
        /// ignored. The cache is persisted and the updated message published once per batch, not
        /// once per item.
        /// </summary>
        private async Task<(DateTime? filterUpdateTime, bool refreshRequired)> ProcessNotifications(List<NotificationCoreModel> notifications)
        {
            DateTime? filterUpdateTime = null;
            var hasChanged = false;
            foreach (var notification in notifications)
            {
                if (_notificationCache.Exists(notification.Id.ToString()))
                {
                    if (notification.IsDeleted)
                    {
                        hasChanged |= RemoveNotification(notification.Id.ToString());
                    }
                    else
                    {
                        hasChanged |= UpdateNotification(notification);
                    }
                }
                else if (!notification.IsDeleted)
                {
                    hasChanged |= await AddNotification(notification);
                }

                // Ends as the UpdatedDate of the last item in list order, not the largest one, so
                // the fetch date follows the order the service returns. An empty list leaves it
                // null.
                filterUpdateTime = notification.UpdatedDate;
            }

            if (hasChanged)
            {
                PersistCache();
                _appMessagingCenter.PublishNotificationsUpdatedMessage(this);
            }

            return (filterUpdateTime, hasChanged);
        }

        /// <summary>
        /// Runs the page loop on the thread pool under the token current at spawn time. When that
        /// token is already cancelled before the task starts, Task.Run never runs the body.
        /// </summary>
        private void SpawnFetchNotificationsTask(int startIndex, int? pageCount, DateTime? lastFetchDate)
        {
            var token = _cts.Token;

            Task.Run(async () =>
            {
                logger.Info("Task to fetch notification data started.");

                try
                {
                    var index = startIndex;
                    var refreshRequired = false;
                    // With a known count, a start at or past it means no request at all. A null
                    // count, as used by the continuous task, forces at least one request.
                    var isFinalPage = pageCount.HasValue && index >= pageCount.Value;
                    var wasDataRetrieved = false;
                    var stamp = DateTime.UtcNow;
                    // Cancellation is checked at the start, before each request and after each
                    // response, so a cancel mid-request still stops before any merge. The
                    // resulting OperationCanceledException is logged at info level.
                    token.ThrowIfCancellationRequested();

                    while (!isFinalPage)
                    {
                        token.ThrowIfCancellationRequested();

                        // Background pages use the background task description instead of the user
                        // task one, and request data version V3 at the given page index.
                        var userTaskJson = NotificationServiceOptionsHelper.BackgroundTaskJson(NotificatioServiceType.NotificationCore);

                        var response = await _notificationsCoreService.GetNotifications(userTaskJson, lastFetchDate, true, NotificationDataVersion.V3, index);

                        token.ThrowIfCancellationRequested();
                        if (response.Content != null && response.Content.Notifications != null)
                        {
                            var (filterUpdateTime, hasChanged) = await ProcessNotifications(response.Content.Notifications);

                            refreshRequired |= hasChanged;
                            wasDataRetrieved |= filterUpdateTime.HasValue;

                            // Set only once, from the first response. Example: a start at 0 with a
                            // null count, where the first reply says PageCount 3, fetches pages 0,
                            // 1 and 2. If that first reply has no content, the count stays null
                            // and the loop stops after one request.
                            if (!pageCount.HasValue)
                            {
                                pageCount = response.Content.PageCount;
                            }
                            
                            // Moved after every page, so a cancelled or failed run keeps the
                            // progress of the pages it already merged.
                            UpdateFetchDate(filterUpdateTime);
                        }

                        index++;
                        isFinalPage = (
                            !pageCount.HasValue
                            || index >= pageCount.Value
                        );
                    }

                    // Each page already published the updated message inside ProcessNotifications;
                    // the refresh request goes out once, after the last page, and only when
                    // something changed.
                    if (wasDataRetrieved)
                    {
                        AdjustFetchDate(stamp);
                    }

                    if (refreshRequired)
                    {
                        _appMessagingCenter.PublishNotificationsRefreshRequiredMessage(this);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    logger.Info(ex, "Fetching notifications task has been cancelled.");
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Exception has occured while fetching notifications in a task - ");
                }
                logger.Info("Task to fetch notification data ended.");
            }, token).HandleFault("SpawnFetchNotificationsTask");
        }

        /// <summary>
        /// Starts a fetch from page 0 with the page count taken from the first response, then asks
        /// the device service to repeat it every five minutes. Each tick reads _lastFetchDate at
        /// that moment, so later fetches build on what the earlier ones stored.
        /// </summary>
        private void SpawnContinousTask(CancellationToken token, LoggedInUserModel userModel = null)
        {
            logger.Info("Spawning continuous task for notification data.");
            SpawnFetchNotificationsTask(startIndex: 0,
                pageCount: null,
                lastFetchDate: _lastFetchDate);

            // With no model given, the current user from AuthenticationHelper is captured once;
            // every tick reads IsLoggedIn from that same object.
            var userModelNullFix = userModel ?? AuthenticationHelper.LoggedInUser;

            _deviceService.StartTimer(TimeSpan.FromMinutes(5), () =>
            {
                // A cancelled token or a logged-out user makes the callback return false, logged
                // as the task finishing; otherwise it returns true and the timer fires again.
                // Ticks do not cancel _cts, so they can overlap a page task spawned by
                // FetchNotifications.
                if (!token.IsCancellationRequested && userModelNullFix.IsLoggedIn)
                {
                    SpawnFetchNotificationsTask(startIndex: 0,
                        pageCount: null,
                        lastFetchDate: _lastFetchDate);
                    return true;
                }
                else
                {
                    logger.Info("Finishing continous task.");
                    return false;
                }
            });
        }

        /// <summary>
        /// A MessageType that does not parse to a NotificationType leaves the item uncached and
        /// returns false. FetchPropertyData fails only on a JSON error; when it succeeds, the
        /// result is whatever the cache's AddOrUpdate reports.
        /// </summary>
        private async Task<bool> AddNotification(NotificationCoreModel notification)
        {
            if (Enum.TryParse(notification.MessageType, out NotificationType notificationType))
            {
                var notificationData = MapToDataModel(notification, notificationType);

                if (await FetchPropertyData(notificationData, notificationType))
                {
                    return _notificationCache.AddOrUpdate(notificationData);
                }
                else
                {
                    logger.Info($"AddNotification failed due to an error in the FetchPropertyData");
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the data model's Equals against the server model to detect a change. Only IsRead
        /// and DateUpdated are copied across; title, text and payload keep their first cached
        /// values.
        /// </summary>
        private bool UpdateNotification(NotificationCoreModel notification)
        {
            var existingNotification = _notificationCache.Get(notification.Id.ToString());

            if (existingNotification != null && !existingNotification.Equals(notification))
            {
                existingNotification.IsRead = notification.IsRead;
                existingNotification.DateUpdated = notification.UpdatedDate;
                _notificationCache.AddOrUpdate(existingNotification);
                return true;
            }

            return false;
        }

        private bool RemoveNotification(string notificationId)
        {
            return _notificationCache.Remove(notificationId);
        }

        /// <summary>
        /// Reads the property and listing ids from the type-specific payload. A valuation payload
        /// yields only a property id, through ToString, and no listing id; other types leave both
        /// empty. A JsonException is logged and tracked and returns false with the notification
        /// untouched.
        /// </summary>
        private async Task<bool> FetchPropertyData(NotificationDataModel notification, NotificationType notificationType)
        {
            string propId = "";
            string listId = "";

            try
            {
                switch (notificationType)
                {
                    case NotificationType.Viewing:
                        {
                            var data = JsonConvert.DeserializeObject<ViewingNotificationData>(notification.MessageJSONData);
                            propId = data.PropertyId;
                            listId = data.ListingId;
                            break;
                        }
                    case NotificationType.Offer:
                        {
                            var data = JsonConvert.DeserializeObject<OfferNotificationData>(notification.MessageJSONData);
                            propId = data.PropertyId;
                            listId = data.ListingId;
                            break;
                        }
                    case NotificationType.Message:
                        {
                            var data = JsonConvert.DeserializeObject<MessageNotificationData>(notification.MessageJSONData);
                            propId = data.PropertyId;
                            listId = data.ListingId;
                            break;
                        }
                    case NotificationType.Feedback:
                        {
                            var data = JsonConvert.DeserializeObject<FeedbackNotificationData>(notification.MessageJSONData);
                            propId = data.PropertyId;
                            listId = data.ListingId;
                            break;
                        }
                    case NotificationType.ValuationReportReady:
                        {
                            var data = JsonConvert.DeserializeObject<ValuationNotificationData>(notification.MessageJSONData);
                            propId = data.PropertyId.ToString();
                            break;
                        }
                }
            }
            catch (JsonException jsonEx)
            {
                logger.Error(jsonEx);
                var props = new Dictionary<string, string>
                {
                    { TimeStampKey, DateTime.Now.ToString() },
                    { MessageKey, jsonEx.Message }
                };
                _eventTrackerService.TrackException(jsonEx, EventAreaTypes.Notifications, "NotificationsController.FetchPropertyData", jsonEx.Message, props);

                return false;
            }

            // Both ids are written even when empty, so a notification of an unhandled type ends up
            // with empty strings here rather than nulls.
            notification.PropertyId = propId;
            notification.ListingId = listId;

            var propertyAddress = "";
            var propertyImageUrl = "";
            var propertyTimeZone = "";

            if (!string.IsNullOrWhiteSpace(propId))
            {
                // Only the first cached notification for the property is checked. If that one has
                // a blank address, the property service is called even when a later match has an
                // address; in MapToListViewModel that first match can be the item being filled.
                var notificationForProperty = FindNotificationForPropertyId(propId);
                if (notificationForProperty != null && !string.IsNullOrWhiteSpace(notificationForProperty.PropertyAddress))
                {
                    propertyAddress = notificationForProperty.PropertyAddress;
                    propertyImageUrl = notificationForProperty.PropertyImageUrl;
                    propertyTimeZone = notificationForProperty.PropertyTimeZone;
                }
                else
                {
                    // When the detail lookup fails, the three fields are set to empty strings and
                    // true is still returned, so MapToListViewModel will try again on its next
                    // pass because the address is still blank.
                    var propDetails = await GetPropertyDetails(propId);
                    if (propDetails != null)
                    {
                        propertyAddress = propDetails.Address;
                        propertyImageUrl = propDetails.PrimaryImageThumbnail;
                        propertyTimeZone = propDetails.TimeZone;                           
                    } 
                }

                notification.PropertyAddress = propertyAddress;
                notification.PropertyImageUrl = propertyImageUrl;
                notification.PropertyTimeZone = propertyTimeZone;

            }

            return true;
        }

        /// <summary>
        /// String equality on PropertyId, first match in cache order; null ids never match.
        /// </summary>
        private NotificationDataModel FindNotificationForPropertyId(string propertyId)
        {
            return _notificationCache.Get(n => n.PropertyId != null && n.PropertyId.Equals(propertyId)).FirstOrDefault();
        }

        private NotificationDataModel FindNotificationForListingId(string listingId)
        {
            return _notificationCache.Get(n => n.ListingId != null && n.ListingId.Equals(listingId)).FirstOrDefault();
        }
        
        /// <summary>
        /// A non-numeric id returns null without any call. The detail service is resolved here if
        /// still unset. A non-success response is tracked and gives null; a success is mapped to a
        /// search detail.
        /// </summary>
        private async Task<SearchPropertyDetail> GetPropertyDetails(string propertyId)
        {
            var propIdParsed = int.TryParse(propertyId, out var propIdAsInt);
            if (!propIdParsed)
            {
                return null;
            }

            _propertyDetailService ??= Mvx.IoCProvider.Resolve<IPropertyDetailService>();
            
            var response = await _propertyDetailService.GetPropertyDetail(propIdAsInt);
            if (!response.IsSuccessStatusCode)
            {
                _eventTrackerService.TrackUnexpectedApiResponse(response, AppGlobals.ToDictionary(true));
                return null;
            }

            return response.Content.MapToSearchDetail();
        }

        /// <summary>
        /// Runs at every login and replaces both services, including any set earlier through
        /// ResolveTestServices.
        /// </summary>
        private void ResolveServices()
        {
            _notificationsCoreService = Mvx.IoCProvider.Resolve<INotificationsCoreService>();
            _propertyDetailService = Mvx.IoCProvider.Resolve<IPropertyDetailService>();
        }

        /// <summary>
        /// Lets tests supply the two services directly; a later login message overwrites them
        /// through ResolveServices.
        /// </summary>
        public void ResolveTestServices(INotificationsCoreService notificationsCoreService, IPropertyDetailService propertyDetailService)
        {
            _notificationsCoreService = notificationsCoreService;
            _propertyDetailService = propertyDetailService;
        }

        /// <summary>
        /// Services are resolved before the cache opens, and the cache before the background task
        /// starts, because the task uses both.
        /// </summary>
        private void InitForUser(LoggedInUserModel userModel)
        {
            logger.Debug("Initializing user related notification data.");

            ResolveServices();

            InitCache(userModel);

            SpawnContinousTask(_continuousCTS.Token, userModel);
        }

        /// <summary>
        /// Both sources are cancelled and replaced, stopping any page task and the five-minute
        /// repeat while leaving usable sources for the next login. The fetch date is cleared with
        /// the cache, and the published message lets listeners read counts again against the closed
        /// cache.
        /// </summary>
        private void CleanUpForUser()
        {
            logger.Debug("Clearing user related notification data.");
            _cts.Cancel();
            _cts = new CancellationTokenSource();
            _continuousCTS.Cancel();
            _continuousCTS = new CancellationTokenSource();

            _notificationCache.Close();
            _lastFetchDate = null;

            _appMessagingCenter.PublishNotificationsUpdatedMessage(this);
        }

        /// <summary>
        /// A null date, as from an empty page, is ignored so the filter is never reset by a page
        /// with no items; each real change is persisted at once.
        /// </summary>
        private void UpdateFetchDate(DateTime? utcDate)
        {
            if (utcDate.HasValue)
            {
                _lastFetchDate = utcDate;
                PersistFetchDate();
            }
        }

        /// <summary>
        /// Moves the date forward by exactly one second when the fetch began more than one second
        /// after it. Example: a fetch date of 10:00:00 and a stamp of 10:05:00 give 10:00:01; a
        /// stamp of 10:00:00.5 leaves it unchanged, and so does a null fetch date.
        /// </summary>
        private void AdjustFetchDate(DateTime stamp)
        {
            if (_lastFetchDate.HasValue)
            {
                if ((stamp - (DateTime)_lastFetchDate).TotalSeconds > 1)
                {
                    UpdateFetchDate(((DateTime)_lastFetchDate).AddSeconds(1));
                }
            }
        }

        /// <summary>
        /// Write failures are logged and tracked but not thrown, so a failed save never stops a
        /// fetch; the in-memory date still moves on.
        /// </summary>
        private void PersistFetchDate()
        {
            try
            {
                if (_lastFetchDate.HasValue)
                {
                    logger.Debug("About to persist cache date stamp.");
                    _notificationCache.SetLastFetchDate(_lastFetchDate);

                    logger.Debug("Successfully persisted cache date stamp.");
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                var props = new Dictionary<string, string>
                {
                    { TimeStampKey, DateTime.Now.ToString() },
                    { MessageKey, ex.Message }
                };
                _eventTrackerService.TrackException(ex, EventAreaTypes.Notifications, "NotificationsController.PersistFetchDate", "An error has occurred while persisting fetch date - ", props);
            }
        }

        /// <summary>
        /// Called after each batch of cache changes; failures are logged and tracked and never
        /// thrown to the caller.
        /// </summary>
        private void PersistCache()
        {
            try
            {
                _notificationCache.Checkpoint();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                var props = new Dictionary<string, string>
                {
                    { TimeStampKey, DateTime.Now.ToString() },
                    { MessageKey, ex.Message }
                };
                _eventTrackerService.TrackException(ex, EventAreaTypes.Notifications, "NotificationsControllerPersistCache", "An error has occurred while persisting cache - ", props);
            }
        }

        /// <summary>
        /// Closes whatever was open and clears the date before opening the cache for the user's two
        /// ids, then restores the stored fetch date. If anything fails, the cache is closed again
        /// and the date stays null, so the next fetch sends no date filter.
        /// </summary>
        private void InitCache(LoggedInUserModel userModel)
        {
            try
            {
                _notificationCache.Close();
                _lastFetchDate = null;

                logger.Debug("Initializing ...");
                _notificationCache.InitForUser(userModel.Id, userModel.PublicUserId);

                _lastFetchDate = _notificationCache.GetLastFetchDate();
                logger.Info("Successfully retrieved cached date stamp.");

                // Publishes only when the restored cache has items, so screens can show stored
                // notifications before the first network fetch finishes.
                if (_notificationCache.Any())
                {
                    _appMessagingCenter.PublishNotificationsUpdatedMessage(this);    
                }

                logger.Info("Successfully retrieved notification cache.");
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                var props = new Dictionary<string, string>
                {
                    { TimeStampKey, DateTime.Now.ToString() },
                    { MessageKey, ex.Message }
                };
                _eventTrackerService.TrackException(ex, EventAreaTypes.Notifications, "NotificationsController.InitCache", "An error has occurred while initializing cache - ", props);
                _notificationCache.Close();
                _lastFetchDate = null;
            }
        }

        /// <summary>
        /// Copies only the fields the server sends; the property and listing ids, address, image
        /// and time zone are filled in later by FetchPropertyData.
        /// </summary>
        private NotificationDataModel MapToDataModel(NotificationCoreModel notification, NotificationType notificationType)=>
            new NotificationDataModel()
            {
                NotificationId = notification.Id.ToString(),
                DateCreated = notification.CreatedDate,
                DateUpdated = notification.UpdatedDate,
                IsRead = notification.IsRead,
                TypeOfNotification = notificationType,
                Title = notification.MessageTitle,
                Message = notification.MessageText,
                MessageJSONData = notification.MessageData
            };

        /// <summary>
        /// Fills the given list from every cached item. Items with a blank address get another
        /// property lookup first; one whose payload fails to parse is left out of the list but
        /// stays in the cache. The cache is persisted once, and only when at least one item was
        /// filled in.
        /// </summary>
        private async Task MapToListViewModel(List<NotificationItemViewModel> list)
        {
            var shouldPersistCache = false;
            var allCachedNotifications = _notificationCache.GetAll();
            foreach (var notificationData in allCachedNotifications)
            {
                if (string.IsNullOrWhiteSpace(notificationData.PropertyAddress))
                {
                    var fetchDataResult = await FetchPropertyData(notificationData, notificationData.TypeOfNotification);
                    if (!fetchDataResult)
                    {
                        logger.Info("FetchPropertyData failed for notification Id = {0}", notificationData.NotificationId);
                        continue;
                    }

                    shouldPersistCache = true;
                }

                list.Add(new NotificationItemViewModel(notificationData));
            }

            if (shouldPersistCache)
            {
                PersistCache();   
            }
        }

        /// <summary>
        /// Removes cached items last updated more than three calendar months before now in UTC.
        /// Example: an item updated 100 days ago is removed and one updated 80 days ago stays.
        /// Nothing is persisted or published here.
        /// </summary>
        private void PerformHouseKeeping()
        {
            var cutOffDate = DateTime.UtcNow.AddMonths(-3);
            var notificationsToDelete = _notificationCache.Get(n => n.DateUpdated < cutOffDate);
            if (notificationsToDelete != null)
            {
                foreach (var notification in notificationsToDelete)
                {
                    _notificationCache.Remove(notification.NotificationId);
                }
            }
        }

    }
}
