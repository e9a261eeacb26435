using System;
using System.IO;
using LiteDB;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Dranono.Mobile.Services.Common.Services.Storage.Cache.Provider
{
    /// <summary>
    /// Key-based cache in a LiteDB file in the app data folder. Each value is kept as JSON text, so
    /// it reads back as any type JSON converts it to (an int stored for an enum read, for example).
    /// A missing, null or expired entry reads back as default(T).
    /// </summary>
    public class LiteDbCacheStorageProvider : ICacheStorageService
    {
        private const string DatabaseFileName = "cache.db";
        private const string CollectionName = "cache";

        /// <summary>
        /// Stored strings that look like dates are read back as the same strings.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None
        };

        private readonly ILiteCollection<CacheEntry> _entries;

        public LiteDbCacheStorageProvider()
        {
            Directory.CreateDirectory(FileSystem.AppDataDirectory);

            var mapper = new BsonMapper();
            mapper.Entity<CacheEntry>().Id(x => x.Key, false);

            var database = new LiteDatabase(new ConnectionString { Filename = Path.Combine(FileSystem.AppDataDirectory, DatabaseFileName) }, mapper);
            // Expiry times are read back as UTC, so they compare with DateTime.UtcNow.
            database.UtcDate = true;
            _entries = database.GetCollection<CacheEntry>(CollectionName);
            _entries.EnsureIndex(x => x.ExpiresAt);
        }

        public void Add<T>(string key, T data)
        {
            Store(key, data, null);
        }

        public void Add<T>(string key, T data, TimeSpan expiresAfter)
        {
            Store(key, data, DateTime.UtcNow.Add(expiresAfter));
        }

        public void Clear(string key)
        {
            _entries.Delete(key);
        }

        public void ClearAll()
        {
            _entries.DeleteAll();
        }

        public void ClearExpired()
        {
            var now = DateTime.UtcNow;
            _entries.DeleteMany(x => x.ExpiresAt != null && x.ExpiresAt <= now);
        }

        /// <summary>
        /// True for a missing key as well as for an entry whose expiry has passed; an entry added
        /// without expiry never expires.
        /// </summary>
        public bool HasExpired(string key)
        {
            var entry = _entries.FindById(key);
            return entry == null || IsExpired(entry);
        }

        public T Get<T>(string key)
        {
            var entry = _entries.FindById(key);
            if (entry == null || IsExpired(entry) || entry.Value == null)
            {
                return default;
            }

            return JsonConvert.DeserializeObject<T>(entry.Value, JsonSettings);
        }

        /// <summary>
        /// Replaces any entry under the key, its expiry included.
        /// </summary>
        private void Store<T>(string key, T data, DateTime? expiresAt)
        {
            _entries.Upsert(new CacheEntry
            {
                Key = key,
                Value = data == null ? null : JsonConvert.SerializeObject(data, JsonSettings),
                ExpiresAt = expiresAt
            });
        }

        private static bool IsExpired(CacheEntry entry)
        {
            return entry.ExpiresAt.HasValue && entry.ExpiresAt.Value <= DateTime.UtcNow;
        }

        private class CacheEntry
        {
            public string Key { get; set; }

            public string Value { get; set; }

            public DateTime? ExpiresAt { get; set; }
        }
    }
}
