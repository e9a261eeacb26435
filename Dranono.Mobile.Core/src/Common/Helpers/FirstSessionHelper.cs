/*
 * Decides whether the current launch counts as the user's first session and reports that flag to
 * the event tracker. On first run it stores an install timestamp in the cache. A user with a
 * stored ID but no install date is treated as upgrading: the install date is set 30 days back and
 * the onboarding type is marked as having a live property. Launches within 12 hours of the stored
 * install date still count as first session. Dependencies come either from the constructor or from
 * the IoC container.
 */
using System;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Constants;

namespace Dranono.Mobile.Core.Common.Helpers
{
    public class FirstSessionHelper
    {
        private readonly IEventTrackerService _eventTrackerService;
        private readonly ICacheStorageService _cacheStorageService;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public FirstSessionHelper(IEventTrackerService eventTrackerService,
                                  ICacheStorageService cacheStorageService,
                                  IDateTimeWrapper dateTimeWrapper)
        {
            _eventTrackerService = eventTrackerService;
            _cacheStorageService = cacheStorageService;
            _dateTimeWrapper = dateTimeWrapper;
        }

        /// <summary>
        /// Uses TryGet, so an unregistered service leaves its field null and SetFirstSessionFlag
        /// then does nothing.
        /// </summary>
        public FirstSessionHelper()
        {
            _eventTrackerService = IoC.Container.TryGet<IEventTrackerService>();
            _cacheStorageService = IoC.Container.TryGet<ICacheStorageService>();
            _dateTimeWrapper = IoC.Container.TryGet<IDateTimeWrapper>();
        }

        public void SetFirstSessionFlag()
        {
            if (_eventTrackerService == null || 
                _cacheStorageService == null ||
                _dateTimeWrapper == null) 
            {
                return;
            }

            const string installDateKey = "InstallDate";
            
            var installDate = _cacheStorageService.Get<DateTime>(installDateKey);
            var userId = _cacheStorageService.Get<int>("User.LoggedInUserId");

            var isFirstSession = false;
            
            const int upgradingUserDateOffset = -30;

            // DateTime.MinValue is treated as having no stored install date.
            if (installDate == DateTime.MinValue)
            {
                // A zero user ID is taken as no earlier login, so this is a fresh install and
                // counts as a first session.
                if (userId == 0)
                {
                    _cacheStorageService.Add(installDateKey, _dateTimeWrapper.UtcNow);
                    isFirstSession = true;
                }
                else
                {
                    // Setting the date 30 days back puts it far outside the 12-hour window, so
                    // this and later launches never count as first session.
                    _cacheStorageService.Add(installDateKey, _dateTimeWrapper.UtcNow.AddDays(upgradingUserDateOffset));
                    _cacheStorageService.Add("OnboardingUserType", (int)OnboardingSelectedUserType.HaveLiveProperty);
                }
            }
            else if (installDate.AddHours(12) >= _dateTimeWrapper.UtcNow)
            {
                // Example: with an install stored at 08:00 UTC, a launch at 20:00 the same day
                // still counts because the check is inclusive, while one at 20:01 does not.
                isFirstSession = true;
            }
            
            // Reported whenever all three dependencies are present, including when the value is
            // false.
            _eventTrackerService.SetFirstSessionFlag(isFirstSession);
        }
    }
}
