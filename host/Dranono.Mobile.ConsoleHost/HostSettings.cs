using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Dranono.Mobile.ConsoleHost
{
    /// <summary>
    /// The host's settings: hostsettings.json beside the program, each value overridable by an
    /// environment variable DRANONO_&lt;Name&gt; (remote config values: DRANONO_RemoteConfig_&lt;Key&gt;).
    /// </summary>
    public class HostSettings
    {
        private const string Prefix = "DRANONO_";

        public string DataFolder { get; private set; }
        public string BackendUrl { get; private set; }
        public string AppVersion { get; private set; }

        /// <summary>
        /// The phone's GPS fix as "latitude,longitude"; none when empty.
        /// </summary>
        public string Location { get; private set; }
        public IDictionary<string, string> RemoteConfig { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static HostSettings Load()
        {
            var settings = new HostSettings();
            var file = Path.Combine(AppContext.BaseDirectory, "hostsettings.json");
            using (var json = JsonDocument.Parse(File.Exists(file) ? File.ReadAllText(file) : "{}"))
            {
                var root = json.RootElement;
                settings.DataFolder = Read(root, "DataFolder", "dranono-data");
                settings.BackendUrl = Read(root, "BackendUrl", "http://127.0.0.1:5080");
                settings.AppVersion = Read(root, "AppVersion", "1.0.0");
                settings.Location = Read(root, "Location", string.Empty);
                if (root.TryGetProperty("RemoteConfig", out var remoteConfig))
                {
                    foreach (var value in remoteConfig.EnumerateObject())
                        settings.RemoteConfig[value.Name] = value.Value.ToString();
                }
            }

            foreach (System.Collections.DictionaryEntry variable in Environment.GetEnvironmentVariables())
            {
                var name = (string)variable.Key;
                if (name.StartsWith(Prefix + "RemoteConfig_", StringComparison.Ordinal))
                    settings.RemoteConfig[name.Substring((Prefix + "RemoteConfig_").Length)] = (string)variable.Value;
            }

            settings.DataFolder = Path.GetFullPath(settings.DataFolder);
            return settings;
        }

        private static string Read(JsonElement root, string name, string fallback)
        {
            var fromEnvironment = Environment.GetEnvironmentVariable(Prefix + name);
            if (!string.IsNullOrEmpty(fromEnvironment))
                return fromEnvironment;
            return root.TryGetProperty(name, out var value) ? value.GetString() : fallback;
        }
    }
}
