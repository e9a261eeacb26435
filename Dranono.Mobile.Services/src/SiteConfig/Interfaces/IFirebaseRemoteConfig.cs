/*
 * Wraps Firebase Remote Config. Values go Init, then FetchAsync, then ActivateFetched before the
 * typed getters see them, because Firebase keeps fetched values inactive until they are activated.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.SiteConfig.Interfaces
{
    public interface IFirebaseRemoteConfig
    {
        Task Init(string defaultConfigResourceName = null);

        Task FetchAsync(long cacheExpiration);

        void ActivateFetched();

        string GetString(string key);

        bool GetBool(string key);

        long GetLong(string key);

        double GetDouble(string key);

        ICollection<string> GetKeysByPrefix(string prefix);
    }
}
