/*
 * Reads a cache entry and returns default(T) on any exception, including a missing key, so a
 * missing entry and a stored default look the same to callers.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;

namespace Dranono.Mobile.Services.Common.Helpers
{
    public static class BlobCacheHelper
    {
        public static T To<T>(this ICacheStorageService cacheStorage, string key)
        {
            try
            {
                return cacheStorage.Get<T>(key);
            }
            catch (KeyNotFoundException){}
            catch (System.Exception) {}
            return default;
        }
    }
}
