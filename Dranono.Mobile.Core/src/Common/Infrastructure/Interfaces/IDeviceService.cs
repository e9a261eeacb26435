using System;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Service that provides platform-specific implementation details
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// Attempt to open the supplied url
        /// </summary>
        Task OpenUri(Uri uri);

        /// <summary>
        /// Attempt to open the native maps application with supplied location centered
        /// </summary>
        Task OpenMap(double latitude, double longitude, string name);

        /// <summary>
        /// Attempt to open native share dialog with supplied parameters
        /// </summary>
        Task OpenShare(string url, string title, string subject = null, string text = null);

        /// <summary>
        /// Determins whether running on iOS
        /// </summary>
        bool IsiOS();

        /// <summary>
        /// Determins whether running on Android
        /// </summary>
        bool IsAndroid();

        /// <summary>
        /// Determins whether running on Phone
        /// </summary>
        bool IsPhone();

        /// <summary>
        /// Determins whether running on Tablet
        /// </summary>
        bool IsTablet();

        /// <summary>
        /// Attempt to open native Phone
        /// </summary>
        void OpenPhoneDialer(string phoneNumber);

        /// <summary>
        /// Attempt to open native Email
        /// </summary>
        Task SendEmail(string recipient);

        /// <summary>
        /// Platform name returned as a string.
        /// </summary>
        string RuntimePlatform();

        /// <summary>
        /// Timer callback as in Xamarin.Forms Device.StartTimer, where returning false stops the
        /// repeat.
        /// </summary>
        void StartTimer(TimeSpan interval, Func<bool> callback);
        /// <summary>
        /// The awaitable form finishes after the action has run; BeginInvokeOnMainThread queues it
        /// and returns at once.
        /// </summary>
        Task InvokeOnMainThreadAsync(Action action);
        void BeginInvokeOnMainThread(Action action);
        double ScreenWidth { get; }
        /// <summary>
        /// Width check alongside ScreenWidth.
        /// </summary>
        bool IsXSDeviceWidth();
    }
}
