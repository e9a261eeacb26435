/*
 * Restores and ends the app user's signed-in session. TryCachedLogin rebuilds a LoggedInUserModel
 * from cached user fields and hands it to AuthenticationHelper, which UserModel reads back. When
 * the name, phone or birth date is missing from the cache, it fills them from the customer profile
 * service. A cached demo-mode flag short-circuits both the presence check and the cached login.
 * Logout tracks the event, unregisters push notifications, logs off, resets AuthenticationHelper,
 * publishes a logged-out message and invalidates the user. Failures in unregistering or logging
 * off do not stop the steps that follow them.
 */
using MvvmCross.Logging;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public class UserService : IUserService
    {
        private readonly IMvxLog _logger;
        private readonly ICacheStorageService _cacheStorage;
        private readonly ILoginServiceController _loginServiceController;
        private readonly IProfileService _profileService;
        private readonly IPushNotificationsRegistrationManager _pushNotificationsManager;
        private readonly IAppMessagingCenter _appMessagingCenter;
        private readonly IEventTrackerService _eventTrackerService;
        
        public UserService(IMvxLog logger
                         , ICacheStorageService cacheStorage
                         , ILoginServiceController loginServiceController
                         , IProfileService profileService
                         , IPushNotificationsRegistrationManager manager
                         , IAppMessagingCenter appMessagingCenter
                         , IEventTrackerService eventTrackerService)
        {
            _logger = logger;
            _cacheStorage = cacheStorage;
            _loginServiceController = loginServiceController;
            _profileService = profileService;
            _pushNotificationsManager = manager;
            _appMessagingCenter = appMessagingCenter;
            _eventTrackerService = eventTrackerService;
        }        

        /// <summary>
        /// Read live from AuthenticationHelper rather than stored here, so it reflects whatever
        /// TryCachedLogin or Reset last left there.
        /// </summary>
        public LoggedInUserModel UserModel => AuthenticationHelper.LoggedInUser;

        /// <summary>
        /// Looks only at the demo flag and the user id key, and does not clear expired entries
        /// first. So it can return true where TryCachedLogin returns false, for example when the
        /// email or timezone is not cached.
        /// </summary>
        public bool IsCachedLoginPresent()
        {
            if (_cacheStorage.To<bool?>("User.IsDemoModeEnabled") == true)
            {
                return true;
            }

            return (_cacheStorage.To<object>("User.LoggedInUserId") != null);            
        }

        /// <summary>
        /// Returns true in demo mode or when id, email and timezone are all cached, and false
        /// otherwise. A KeyNotFoundException is tracked and falls through to the final return
        /// false; any other exception is tracked and returns false directly.
        /// </summary>
        public async Task<bool> TryCachedLogin()
        {
            try
            {
                // Runs before every read, so the values below come from the cache after expired
                // entries have been cleared.
                _cacheStorage.ClearExpired();

                if (_cacheStorage.To<bool?>("User.IsDemoModeEnabled") == true)
                {
                    // No user fields are read in demo mode; the helper receives this service and
                    // the method reports success at once.
                    DemoModeHelper.ToggleDemoMode(this, true);
                    return true;
                }

                // The id is read as object and later parsed through ToString, so a cached 42 and a
                // cached "42" both become the int 42.
                var cacheLoggedInUserId = _cacheStorage.To<object>("User.LoggedInUserId");
                var loggedInPublicUserId = _cacheStorage.To<string>("User.LoggedInPublicUserId");
                var cacheLoggedInUserEmail = _cacheStorage.To<string>("User.LoggedInUserEmail");
                var loggedInUserTitle = _cacheStorage.To<string>("User.LoggedInUserTitle");
                var loggedInUserForename = _cacheStorage.To<string>("User.LoggedInUserForename");
                var loggedInUserSurname = _cacheStorage.To<string>("User.LoggedInUserSurname");
                var loggedInUserPhoneNumber = _cacheStorage.To<string>("User.LoggedInUserPhoneNumber");
                var loggedInUserTimeZone = _cacheStorage.To<string>("User.LoggedInUserTimeZone");
                var loggedInUserDOB = _cacheStorage.To<DateTime?>("User.LoggedInUserDOB");
                // Comparing each flag with true turns a null value into false.
                var hasInstructed = _cacheStorage.To<bool?>("User.HasInstructed") == true;
                var hasMortgages = _cacheStorage.To<bool?>("User.HasMortgages") == true;
                var isAgent = _cacheStorage.To<bool?>("User.IsAgent") == true;
                var isAvAgent = _cacheStorage.To<bool?>("User.IsAvAgent") == true;
                var isBuyer = _cacheStorage.To<bool?>("User.IsBuyer") == true;
                var isBuyerAgent = _cacheStorage.To<bool?>("User.IsBuyerAgent") == true;
                var isLoggedInUserCpe = _cacheStorage.To<bool?>("User.IsLoggedInUserCpe") == true;
                // Unlike the flags, these stay nullable and are copied to the model as they are.
                var propertyCount = _cacheStorage.To<int?>("User.PropertyCount");
                var defaultPropertyId = _cacheStorage.To<int?>("User.DefaultPropertyId");
                var optedInSavePropertiesEmails = _cacheStorage.To<bool?>("User.OptedInSavePropertiesEmails") == true;

                // The non-short-circuit & still evaluates all three comparisons. They have no side
                // effects, so the result matches &&.
                if (cacheLoggedInUserId != null &
                    cacheLoggedInUserEmail != null &
                    loggedInUserTimeZone != null)
                {
                    // A non-numeric id makes int.Parse throw a FormatException, which the general
                    // catch turns into a false result.
                    var loggedInUserId = int.Parse(cacheLoggedInUserId.ToString());
                    var loggedInUserEmail = cacheLoggedInUserEmail;
                    var timeZone = IanaTimeZoneExtensions.Parse(loggedInUserTimeZone);

                    var loggedInUserModel = new LoggedInUserModel(loggedInUserId, loggedInUserEmail, timeZone);

                    // If any one of these five values is missing, the profile is fetched. All of
                    // them are then overwritten with profile values, including those that were
                    // cached.
                    if (loggedInUserTitle == null
                        || loggedInUserForename == null
                        || loggedInUserSurname == null
                        || loggedInUserPhoneNumber == null
                        || !loggedInUserDOB.HasValue)
                    {
                        var userDetailsResponse = await _profileService.GetCustomerProfile();

                        // A null response or null content abandons the cached login with false.
                        // The failure is tracked only when the status is unsuccessful and
                        // FailedException yields an exception; a successful response with null
                        // content returns false without tracking.
                        if (userDetailsResponse?.Content == null)
                        {
                            if (userDetailsResponse?.IsSuccessStatusCode == false)
                            {
                                var exception = userDetailsResponse?.FailedException();
                                if (exception != null)
                                {
                                    _eventTrackerService.TrackException(exception, EventAreaTypes.Search, "App.TryCachedLogin", "Failed to collect users name", AppGlobals.ToDictionary(true));
                                }
                            }

                            return false;                            
                        }

                        // Profile fields may themselves be null, in which case the model receives
                        // nulls for them.
                        var profileResponse = userDetailsResponse.Content.UserDetails;

                        loggedInUserTitle = profileResponse.Title;
                        loggedInUserForename = profileResponse.Forename;
                        loggedInUserSurname = profileResponse.Surname;
                        loggedInUserDOB = profileResponse.DateOfBirth;

                        // When PrimaryContactNumber is null or not a ContactNumberType name,
                        // primaryNumberType stays at its default and the switch below handles it.
                        // Otherwise the value is turned into its friendly form and parsed again
                        // case-insensitively; if that second parse fails, primaryNumberType stays
                        // at its default and the switch below handles it.
                        ContactNumberType primaryNumberType = default;
                        if (Enum.TryParse<ContactNumberType>(profileResponse.PrimaryContactNumber, out var parsedNumberType))
                        {
                            Enum.TryParse<ContactNumberType>(EnumHelper.ToFriendly((ContactNumberType?)parsedNumberType), true, out primaryNumberType);
                        }

                        // Work maps to PhoneOther, and the default branch picks PhoneMobile. An
                        // unparsed type leaves primaryNumberType at default(ContactNumberType),
                        // which lands in whichever case matches that value or else in the default
                        // branch.
                        switch (primaryNumberType)
                        {
                            case ContactNumberType.Home:
                                loggedInUserPhoneNumber = profileResponse.PhoneHome;
                                break;
                            case ContactNumberType.Mobile:
                                loggedInUserPhoneNumber = profileResponse.PhoneMobile;
                                break;
                            case ContactNumberType.Work:
                                loggedInUserPhoneNumber = profileResponse.PhoneOther;
                                break;
                            default:
                                loggedInUserPhoneNumber = profileResponse.PhoneMobile;
                                break;
                        }
                    }

                    // Awaited on every successful cached login, whether or not the profile was
                    // fetched, and before the model is handed over.
                    var areUpcomingValuationsAvailable = await ViewModelHelpers.AreUpcomingValuationsAvailable();

                    // The TryParse result is ignored, so a missing or malformed public id leaves
                    // publicId as Guid.Empty.
                    Guid.TryParse(loggedInPublicUserId?.ToString(), out var publicId);
                    loggedInUserModel.PublicUserId = publicId;
                    loggedInUserModel.Title = loggedInUserTitle?.ToString();
                    loggedInUserModel.Forename = loggedInUserForename?.ToString();
                    loggedInUserModel.Surname = loggedInUserSurname?.ToString();
                    loggedInUserModel.Phone = loggedInUserPhoneNumber?.ToString();
                    loggedInUserModel.DateOfBirth = loggedInUserDOB;
                    loggedInUserModel.HasInstructed = hasInstructed;
                    loggedInUserModel.HasMortgages = hasMortgages;
                    loggedInUserModel.IsAgent = isAgent;
                    loggedInUserModel.IsAvAgent = isAvAgent;
                    loggedInUserModel.IsBuyer = isBuyer;
                    loggedInUserModel.IsBuyerAgent = isBuyerAgent;
                    loggedInUserModel.IsLoggedInUserCpe = isLoggedInUserCpe;
                    loggedInUserModel.PropertyCount = propertyCount;
                    loggedInUserModel.UpcomingValuationsAvailable = areUpcomingValuationsAvailable;
                    loggedInUserModel.OptedInSavePropertiesEmails = optedInSavePropertiesEmails;
                    loggedInUserModel.DefaultPropertyId = defaultPropertyId;

                    _logger.Info("Cached login success");

                    // The model is registered only after every property is set, so UserModel never
                    // exposes a half-filled cached user from this path.
                    AuthenticationHelper.UserLoggedIn(loggedInUserModel);
                    return true;
                }
                else
                {
                    // Execution continues to the final return false.
                    _logger.Info("No user ID, Email or timezone found in cache");
                }
            }
            catch (KeyNotFoundException keyNotFoundException)
            {
                // A missing key is tracked under the System area with its own error type. There is
                // no return here, so the method ends at the final return false.
                _logger.Error(keyNotFoundException, "TryCachedLogin - KeyNotFoundException: ");
                var properties = new Dictionary<string, string>()
                {
                    { "TimeStamp" , DateTime.Now.ToString() },
                    { "Message", keyNotFoundException.Message }
                };
                _eventTrackerService.TrackException(keyNotFoundException, EventAreaTypes.System, TrackedErrorTypes.LoginCacheKeyNotFound, keyNotFoundException.Message, properties);
            }
            catch (Exception ex)
            {
                // Any other failure is tracked under the Search area with the method name as the
                // error type.
                _logger.Error(ex, "Error in TryCachedLogin");
                var properties = new Dictionary<string, string>()
                {
                    { "TimeStamp" , DateTime.Now.ToString() },
                    { "Message", ex.Message }
                };
                _eventTrackerService.TrackException(ex, EventAreaTypes.Search, "App.TryCachedLogin", ex.Message, properties);
                return false;
            }
			// Reached when id, email or timezone is missing, or after a KeyNotFoundException.
			return false;
        }

        /// <summary>
        /// Returns true only when every step after the two guarded calls completes. If TrackLogout,
        /// Reset, the publish or InvalidateUser throws, the later steps are skipped and the result
        /// stays false.
        /// </summary>
        public async Task<bool> Logout()
        {
            bool result = false;

            try
            {              
                // This call sits outside the inner try blocks, so an exception here skips the
                // whole logout.
                TrackLogout();

                try
                {
                    // Failures here are logged and tracked, then logout carries on so the user is
                    // still signed out locally.
                    await _pushNotificationsManager.UnregisterDeviceAsync(null);
                }
                catch (Exception ex)
                {
                    _logger.Error($"{ex}");
                    var properties = new Dictionary<string, string>()
                    {
                        { "TimeStamp" , DateTime.Now.ToString() },
                        { "Message", ex.Message }
                    };
                    _eventTrackerService.TrackException(ex, EventAreaTypes.Search, "App.Logout", "An error occurred while un-registering the device.", properties);
                }

                try
                {
                    // A LogOff failure is only logged, not tracked, and the remaining steps still
                    // run.
                    await _loginServiceController.LogOff();
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "An error occurred while logging off current user");
                }

                // Reset comes before the publish, so the message carries UserModel as read after
                // the reset.
                AuthenticationHelper.Reset();
                _appMessagingCenter.PublishUserLoggedOutMessage(this, UserModel);
                // Runs last. If it throws, result stays false even though the helper was already
                // reset and the message already published.
                await _loginServiceController.InvalidateUser();
                result = true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error in Logout");
            }
            return result; 
        }

        /// <summary>
        /// Because the method is static, it resolves the event tracker from the IoC container
        /// rather than using the injected field. The LogOut event is tracked before the user
        /// session details are cleared.
        /// </summary>
        private static void TrackLogout()
        {
            var logoutDictionary = new Dictionary<string, string>() { { "Changing_Locate", "No" } };
            var eventService = IoC.Container.Get<IEventTrackerService>();
            eventService.TrackEvent("LogOut", logoutDictionary);
            eventService.ClearUserSessionDetails();
        }
    }
}
