// Stand-in for the Android FirebaseRemoteConfigService: the remote config values come from the
// host's settings (hostsettings.json "RemoteConfig", or DRANONO_RemoteConfig_<Key> variables).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Services.SiteConfig.Interfaces;

namespace Dranono.Mobile.Droid.Services.FirebasePlatform
{
    public class FirebaseRemoteConfigService : IFirebaseRemoteConfig
    {
        private readonly IDictionary<string, string> _values;

        public FirebaseRemoteConfigService(HostSettings settings)
        {
            _values = settings.RemoteConfig;
        }

        public Task Init(string defaultConfigResourceName = null) => Task.CompletedTask;

        public Task FetchAsync(long cacheExpiration) => Task.CompletedTask;

        public void ActivateFetched()
        {
        }

        /// <summary>
        /// A missing key reads as empty, false or zero, as Firebase gives it.
        /// </summary>
        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value : string.Empty;

        public bool GetBool(string key) => bool.TryParse(GetString(key), out var value) && value;

        public long GetLong(string key) => long.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;

        public double GetDouble(string key) => double.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;

        public ICollection<string> GetKeysByPrefix(string prefix) => _values.Keys.Where(k => k.StartsWith(prefix ?? string.Empty)).ToList();
    }
}
