/*
 * Keeps the signed-in user in a static property and mirrors its fields into cache storage under
 * User.* keys. UserLoggedIn sets the property first, then writes the cache; any cache failure is
 * reported as a BlobCacheError event and swallowed, leaving the in-memory user set. Reset only
 * swaps in a placeholder user and does not touch the cached keys.
 */
using NLog;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.InversionOfControl;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Authentication.Helpers
{
    public static class AuthenticationHelper
    {
        /// <summary>
        /// Placeholder until login: ID 0, an empty string and the Europe/London time zone, the same
        /// values Reset restores.
        /// </summary>
        public static LoggedInUserModel LoggedInUser { get; private set; } = new LoggedInUserModel(0, "", IanaTimeZone.EuropeLondon);

        public static void UserLoggedIn(LoggedInUserModel loggedInUser)
        {
            // Assigned before the try block so the in-memory user is current even when caching
            // fails.
            LoggedInUser = loggedInUser;

            try
            {
                // Resolved inside the try, so a missing registration is caught and tracked like
                // any write failure.
                var storageService = IoC.Container.Get<ICacheStorageService>();
                
                storageService.Add("User.LoggedInUserId", loggedInUser.Id);
                storageService.Add("User.LoggedInUserEmail", loggedInUser.Email);
                storageService.Add("User.LoggedInUserTitle", loggedInUser.Title);
                storageService.Add("User.LoggedInUserForename", loggedInUser.Forename);
                storageService.Add("User.LoggedInUserSurname", loggedInUser.Surname);
                storageService.Add("User.LoggedInUserPhoneNumber", loggedInUser.Phone);
                // The time zone is cached as its friendly string rather than the enum value.
                storageService.Add("User.LoggedInUserTimeZone", loggedInUser.ProfileTimeZone.ToFriendlyString());
                storageService.Add("User.LoggedInUserDOB", loggedInUser.DateOfBirth);
                storageService.Add("User.HasInstructed", loggedInUser.HasInstructed);
                storageService.Add("User.HasMortgages", loggedInUser.HasMortgages);
                storageService.Add("User.IsAgent", loggedInUser.IsAgent);
                storageService.Add("User.IsAvAgent", loggedInUser.IsAvAgent);
                storageService.Add("User.IsBuyer", loggedInUser.IsBuyer);
                storageService.Add("User.IsBuyerAgent", loggedInUser.IsBuyerAgent);
                storageService.Add("User.IsLoggedInUserCpe", loggedInUser.IsLoggedInUserCpe);
                storageService.Add("User.UpcomingValuationsAvailable", loggedInUser.UpcomingValuationsAvailable);
                storageService.Add("User.IsDemoModeEnabled", loggedInUser.IsDemoModeEnabled);

                // Nullable values that are absent are written as null, so a key stored by an earlier
                // login is not read back as the new user's value.
                storageService.Add("User.PropertyCount", loggedInUser.PropertyCount);
                storageService.Add("User.DefaultPropertyId", loggedInUser.DefaultPropertyId);
                // Converted with ?.ToString so an absent ID is stored as null, and a present one
                // as text.
                storageService.Add("User.LoggedInPublicUserId", loggedInUser.PublicUserId?.ToString());
            }
            catch (Exception ex)
            {
                var trackingParameters = new Dictionary<string, string>
                {
                    {"Area", "Authentication.UserLoggedIn" },
                    {"Error", ex.Message },
                };
                
                // Only the exception message is tracked, not the stack trace.
                IoC.Container.Get<IEventTrackerService>().TrackEvent("BlobCacheError", trackingParameters);
            }
        }

        public static void Reset()
        {
            LoggedInUser = new LoggedInUserModel(0, "", IanaTimeZone.EuropeLondon);
            LoggedInUser.DefaultPropertyId = null;
        }
    }
}
