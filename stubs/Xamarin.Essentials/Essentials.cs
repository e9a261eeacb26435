// Stand-in for Xamarin.Essentials off a device: preferences and secure storage are kept in files
// under FileSystem.AppDataDirectory (set by the host), main-thread work runs in place, the network
// is reported as present, and the location fix is the one the host sets. Only the members Core and Services call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "Xamarin.Essentials");
    }

    /// <summary>
    /// A string dictionary kept in a JSON file.
    /// </summary>
    internal class FileStore
    {
        private readonly string _name;

        public FileStore(string name)
        {
            _name = name;
        }

        private string PathOf => Path.Combine(FileSystem.AppDataDirectory, _name);

        public Dictionary<string, string> Read()
        {
            lock (this)
            {
                return File.Exists(PathOf)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PathOf))
                    : new Dictionary<string, string>();
            }
        }

        public void Change(Action<Dictionary<string, string>> change)
        {
            lock (this)
            {
                var values = Read();
                change(values);
                Directory.CreateDirectory(FileSystem.AppDataDirectory);
                File.WriteAllText(PathOf, JsonSerializer.Serialize(values));
            }
        }
    }

    public static class Preferences
    {
        private static readonly FileStore Store = new FileStore("preferences.json");

        public static bool Get(string key, bool defaultValue)
            => Store.Read().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public static void Set(string key, bool value) => Store.Change(values => values[key] = value.ToString());
    }

    public static class SecureStorage
    {
        private static readonly FileStore Store = new FileStore("securestorage.json");

        /// <summary>
        /// Null when the key is not stored.
        /// </summary>
        public static Task<string> GetAsync(string key)
            => Task.FromResult(Store.Read().TryGetValue(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            Store.Change(values => values[key] = value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var removed = false;
            Store.Change(values => removed = values.Remove(key));
            return removed;
        }

        public static void RemoveAll() => Store.Change(values => values.Clear());
    }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public enum ConnectionProfile
    {
        Unknown = 0,
        Bluetooth = 1,
        Cellular = 2,
        Ethernet = 3,
        WiFi = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }
        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    /// <summary>
    /// The machine's network is taken as present and wired; it never changes.
    /// </summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.Ethernet };

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _platform;

        private DevicePlatform(string platform)
        {
            _platform = platform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => _platform == other._platform;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _platform?.GetHashCode() ?? 0;
        public override string ToString() => _platform ?? string.Empty;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Unknown;
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class GeolocationRequest
    {
        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// The phone's GPS: the host sets the fix from its Location setting. Without one no fix was
    /// ever known, and asking for one fails.
    /// </summary>
    public static class Geolocation
    {
        public static Location Fix { get; set; }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Fix);

        public static Task<Location> GetLocationAsync() => GetLocationAsync(new GeolocationRequest());

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
            => Fix != null ? Task.FromResult(Fix) : Task.FromException<Location>(new FeatureNotSupportedException("This device has no location service."));
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    /// <summary>
    /// Nothing on this machine asks the user: every permission counts as granted.
    /// </summary>
    public static class Permissions
    {
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class Battery : BasePermission { }
        public class CalendarRead : BasePermission { }
        public class CalendarWrite : BasePermission { }
        public class Camera : BasePermission { }
        public class ContactsRead : BasePermission { }
        public class ContactsWrite : BasePermission { }
        public class Flashlight : BasePermission { }
        public class LaunchApp : BasePermission { }
        public class LocationWhenInUse : BasePermission { }
        public class LocationAlways : BasePermission { }
        public class Maps : BasePermission { }
        public class Media : BasePermission { }
        public class Microphone : BasePermission { }
        public class NetworkState : BasePermission { }
        public class Phone : BasePermission { }
        public class Photos : BasePermission { }
        public class Reminders : BasePermission { }
        public class Sensors : BasePermission { }
        public class Sms : BasePermission { }
        public class Speech : BasePermission { }
        public class StorageRead : BasePermission { }
        public class StorageWrite : BasePermission { }
        public class Vibrate : BasePermission { }
    }
}
