/*
 * Generic keyed cache. An entry may be added with or without an expiry span, then read, checked
 * for expiry, or cleared on its own; expired entries or all entries can also be cleared.
 */
using System;

namespace Dranono.Mobile.Services.Common.Services.Storage.Cache
{
    public interface ICacheStorageService
    {
        void Add<T>(string key, T data);
        void Add<T>(string key, T data, TimeSpan expiresAfter);
        void Clear(string key);
        void ClearAll();
        void ClearExpired();
        bool HasExpired(string key);
        T Get<T>(string key);
    }
}
