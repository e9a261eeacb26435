/*
 * Wraps Xamarin.Essentials SecureStorage behind string fetch, store and remove calls, logging the
 * key each touches. Every public method that takes a key throws ArgumentException for a null or
 * blank key before touching storage. Past that check, failed reads, writes and removals are logged
 * and reported as null or false. StoreString throws only when its preliminary removal fails,
 * wrapping the error in a plain Exception.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Logging;
using Xamarin.Essentials;

namespace Dranono.Mobile.Services.Common.Services.Storage.Secure
{
    public class SecureStorageService : ISecureStorageService
    {
        private readonly IMvxLog _Logger;

        public SecureStorageService(IMvxLog logger)
        {
            _Logger = logger;
        }

        private static void ValidateKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("Key can not be null or empty.", nameof(key));
            }
        }

        /// <summary>
        /// Returns null both for an absent key and after a logged error, so callers cannot tell the
        /// two cases apart.
        /// </summary>
        private async Task<string> Get(string key)
        {
            string result = null;

            try
            {
                result = await SecureStorage.GetAsync(key);
                _Logger.Debug("SecureStorage.GetAsync: " + key);
            }
            catch (Exception e)
            {
                _Logger.Error(e, $"FetchString({key})");
            }

            return result;
        }

        private async Task<bool> Set(string key, string value)
        {
            bool result = false;

            try
            {
                await SecureStorage.SetAsync(key, value);
                _Logger.Debug("Secure Storage stored key: " + key);
                result = true;
            }
            catch (Exception e)
            {
                _Logger.Error(e, $"StoreString({key})");
            }

            return result;
        }

        private async Task<bool> Remove(string key)
        {
            // SecureStorage.Remove is synchronous, so it runs on the thread pool to fit the async
            // API. The result is true only when an entry was actually removed.
            return await Task.Run(() =>
            {
                bool result = false;

                try
                {
                    result = SecureStorage.Remove(key);
                    _Logger.Debug("SecureStorage Remove key complete: " + key);
                }
                catch (Exception e)
                {
                    _Logger.Error(e, $"RemoveString({key})");
                }

                return result;
            });
        }

        public Task<string> FetchString(string key)
        {
            ValidateKey(key);
            return Get(key);
        }

        public async Task<bool> RemoveAll()
        {
            // Returns true whenever RemoveAll completes without throwing, whether or not anything
            // was stored.
            return await Task.Run(() =>
            {
                bool result = false;

                try
                {
                    SecureStorage.RemoveAll();
                    result = true;
                    _Logger.Debug("SecureStorage.RemoveAll Complete");
                }
                catch (Exception e)
                {
                    _Logger.Error(e, $"RemoveAll");
                }

                return result;
            });
        }

        public Task<bool> RemoveString(string key)
        {
            ValidateKey(key);
            return Remove(key);
        }

        public async Task<bool> StoreString(string key, string value)
        {
            ValidateKey(key);

            try
            {
                // Removing any existing entry first turns the store into an overwrite. Remove
                // returns true only when the key existed, which is the case the log records.
                if (SecureStorage.Remove(key))
                {
                    _Logger.Info($"Key '{key}' already present, removing before attempting to store");
                };
                return await Set(key, value);
            }
            catch (Exception e)
            {
                // Only the value's length goes into the message, never the value itself.
                var length = string.IsNullOrWhiteSpace(value) ? "IsNullOrWhiteSpace" : $"length={value.Length}";
                throw new Exception($"Error in StoreString with key '{key}', '{length}', Message: {e.Message}");
            }
        }
    }
}
