// Stand-in for the Android DeviceService: what would open another app (browser, maps, share sheet,
// dialler, mail) prints what it would open; the device is a phone running Android.
using System;
using System.Threading.Tasks;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;

namespace Dranono.Mobile.Droid.Services
{
    public class DeviceService : IDeviceService
    {
        private readonly ConsoleShell _shell;

        public DeviceService(ConsoleShell shell)
        {
            _shell = shell;
        }

        public double ScreenWidth => 411;

        public Task OpenUri(Uri uri) => Open($"browser {uri}");

        public Task OpenMap(double latitude, double longitude, string name) => Open($"map {name} at {latitude}, {longitude}");

        public Task OpenShare(string url, string title, string subject = null, string text = null) => Open($"share {title}: {subject} {text} {url}");

        public bool IsiOS() => false;

        public bool IsAndroid() => true;

        public bool IsPhone() => true;

        public bool IsTablet() => false;

        public void OpenPhoneDialer(string phoneNumber) => Open($"dialler {phoneNumber}");

        public Task SendEmail(string recipient) => Open($"mail to {recipient}");

        public string RuntimePlatform() => "Android";

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Xamarin.Forms.Device.StartTimer(interval, callback);

        public Task InvokeOnMainThreadAsync(Action action)
        {
            action();
            return Task.CompletedTask;
        }

        public void BeginInvokeOnMainThread(Action action) => action();

        public bool IsXSDeviceWidth() => false;

        private Task Open(string what)
        {
            _shell.Print($"[opens] {what}");
            return Task.CompletedTask;
        }
    }
}
