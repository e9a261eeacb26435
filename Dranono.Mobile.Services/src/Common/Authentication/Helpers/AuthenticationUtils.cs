/*
 * Renews the session before a request by logging in again with credentials from secure storage.
 * EnsureRenewAuthentication returns early for exempt endpoints, no connection, no stored
 * credentials, or a cookie that is present and over ten minutes from expiry; otherwise
 * TryReauthenticate runs a background login and the outcome is tracked.
 */
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Secure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using MvvmCross;
using NLog;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Common.Authentication.Models.Request;

namespace Dranono.Mobile.Services.Common.Authentication.Helpers
{
    public static class AuthenticationUtils
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns no result, and exceptions from the login attempt are logged and tracked instead
        /// of rethrown. authCookieHasExpired skips only the cookie checks, not the endpoint,
        /// connection or credential checks.
        /// </summary>
        public static async Task EnsureRenewAuthentication(string requestUrl, bool authCookieHasExpired = false)
        {
            var allowedForEndPoint = new List<string>
            {
                "account/antiforgerytoken",
                "api/login",
                "api/loggedinuser",
                "api/config"
            };

            var endPoint = requestUrl.ToLower();
            // Substring match on the lowercased URL, so /API/Config/site becomes /api/config/site
            // and is exempt; a null requestUrl throws before the try block.
            if (allowedForEndPoint.Any(endPoint.Contains))
            {                
                return;
            }

            if (!ServiceGlobals.IsInternetConnected())
            {
                return;
            }

            if (!await CachedLoginInfoExists())
            {
                return;
            }

            // Renewal goes ahead if it is forced, the expiry is missing or within ten minutes, or
            // the stored cookie is blank.
            if (!authCookieHasExpired && !HasAuthCookieExpired() && !IsInvalidCookie())
            {                
                return;
            }

            var eventTracker = IoC.Container.Get<IEventTrackerService>();

            try
            {
                if (await TryReauthenticate().ConfigureAwait(false))
                {
                    eventTracker.TrackEvent("ReauthenticationSucceeded");
                }
                else
                {
                    eventTracker.TrackEvent("ReauthenticationFailed");
                }               
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                
                var trackingProperties = new Dictionary<string, string>
                {
                    {"TimeStamp", DateTime.Now.ToString()},
                    {"Message", ex.Message}
                };
                
                eventTracker.TrackException(ex, EventAreaTypes.Authentication, "AuthenticationUtils.EnsureRenewAuthentication", ex.Message, trackingProperties);
            }           
        }
        
        private static async Task<bool> CachedLoginInfoExists()
        {
            return await GetCachedLoginInfo().ConfigureAwait(false) != null;
        }
        
        public static async Task<bool> TryReauthenticate()
        {
            var cachedLoginInfo = await GetCachedLoginInfo().ConfigureAwait(false);
            if (cachedLoginInfo == null)
            {
                return false;
            }                        

            var result = await IoC.Container.Get<ILoginServiceController>().Login(cachedLoginInfo, HttpRequestTaskType.Background).ConfigureAwait(false);

            // Only an unrecognised login counts as failure; any other result is reported as
            // success.
            return !result.IsUnrecognised;
        }
        
        private static async Task<LoginRequest> GetCachedLoginInfo()
        {
            var storage = Mvx.IoCProvider.Resolve<ISecureStorageService>();

            // Both values must be non-empty; on the renewal path they are read twice, once by
            // CachedLoginInfoExists and again by TryReauthenticate.
            var username = await storage.FetchString("Username_en-GB");
            var password = await storage.FetchString("Password");

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                return null;
            }

            return new LoginRequest(username, password);
        }

        private static bool HasAuthCookieExpired()
        {
            var expiryDateTime = GetAuthCookieExpiryDateTime();

            if (expiryDateTime == null)
            {
                return true;
            }

            // Both sides go to UTC first; a value of unspecified kind is treated as local by
            // ToUniversalTime.
            var now = DateTime.Now.ToUniversalTime();
            var expiry = expiryDateTime.Value.ToUniversalTime();
            var timeRemaining = expiry.Subtract(now);

            // Ten minutes or less counts as expired: with expiry at 12:00 UTC, 11:52 leaves 8
            // minutes and triggers renewal, while 11:45 leaves 15 and does not; a past expiry
            // gives a negative value and also counts.
            return timeRemaining.TotalMinutes <= 10;
        }

        public static DateTime? GetAuthCookieExpiryDateTime()
        {
            var cacheStorage = Mvx.IoCProvider.Resolve<ICacheStorageService>();
            return cacheStorage.To<DateTime?>("User.AuthCookieExpiry");
        }

        public static bool IsInvalidCookie()
        {
            var cacheStorage = Mvx.IoCProvider.Resolve<ICacheStorageService>();
            var authCookie = cacheStorage.To<string>("User.AuthCookie");

            // A missing, empty or whitespace-only cookie counts as invalid.
            return string.IsNullOrWhiteSpace(authCookie);
        }
    }
}
