/*
 * Stores authentication values in the cache service under fixed "User." keys: the auth cookie, its
 * expiry and a hash cookie. Every setter goes through CacheAuthVariable, which clears the key and
 * then adds the new value, so each key holds only the latest write. Cache failures are reported to
 * the event tracker and swallowed, so callers never see them. Reset blanks the cookie and its
 * expiry but leaves the hash-cookie key as it was.
 */
using System;
using NLog;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Services.Common.Authentication.Services
{
    public class AuthenticationCacheController : IAuthenticationCacheController
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly ICacheStorageService _cacheStorageService;

        public AuthenticationCacheController(ICacheStorageService cacheStorageService)
        {
            _cacheStorageService = cacheStorageService;
        }

        public void SetAuthCookie(string authCookie)
        {
            CacheAuthVariable(authCookie, "User.AuthCookie");
        }

        public void SetAuthCookieExpiry(DateTime? expiry)
        {
            CacheAuthVariable(expiry, "User.AuthCookieExpiry");
        }

        public void SetHashPBCookie(string hashPBCookie)
        {
            CacheAuthVariable(hashPBCookie, "User.HashPBCookie");
        }

        /// <summary>
        /// Writes an empty cookie and a null expiry rather than removing the keys, so later reads
        /// find blank values. User.HashPBCookie is not touched.
        /// </summary>
        public void Reset()
        {
            SetAuthCookie(string.Empty);
            SetAuthCookieExpiry(null);
        }

        void CacheAuthVariable<T>(T value, string key)
        {
            try
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("Updating {key}", key);
                }

                // Clear runs before Add, so if Add throws, the key is left cleared instead of
                // keeping its old value.
                _cacheStorageService.Clear(key);
                _cacheStorageService.Add(key, value);
            }
            catch (Exception ex)
            {
                HandleAuthBlobCacheException(ex, nameof(CacheAuthVariable));
            }
        }

        /// <summary>
        /// An ObjectDisposedException becomes a BlobCacheError event; any other exception is
        /// tracked as an exception under the BlobCache area. The area text reads like
        /// "LoginServiceController.CacheAuthVariable".
        /// </summary>
        private static void HandleAuthBlobCacheException(Exception ex, string methodName)
        {
            var service = IoC.Container.Get<IEventTrackerService>();
            string area = $"LoginServiceController.{methodName}";
            if (ex is ObjectDisposedException objDisposedException)
            {
                var errorDictionary = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Area", area },
                    {"Error", objDisposedException.Message }
                };
                service.TrackEvent("BlobCacheError", errorDictionary);
                return;
            }

            var dictionary = new System.Collections.Generic.Dictionary<string, string>
            {
                {"Area", area },
                {"Error", ex.Message }
            };

            service.TrackException(ex, EventAreaTypes.BlobCache, area, ex.Message, dictionary);
        }
    }
}
