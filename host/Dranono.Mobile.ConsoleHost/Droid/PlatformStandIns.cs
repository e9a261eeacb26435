// Stand-ins for the Android platform services that Droid IoCModule registers and that have no
// meaning in a console (store page, review prompt, push notifications, Firebase app, badges,
// calendar, status bar, screen size, popups, PDF viewer, text measuring, the encrypted
// site-config values): each does the plain thing the console can do, or prints what the phone
// would do. The class names are the Android ones, so Droid IoCModule.cs is linked in unchanged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Polly;
using Xamarin.Forms;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.FirebasePlatform.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.PushNotifications;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Common.Infrastructure;
using ELDALIA.Mobile.PushNotifications.Contract.Helpers;

namespace Dranono.Mobile.Droid.Utils
{
    public class StoreActivityLauncher : IStoreActivityLauncher
    {
        private readonly ConsoleShell _shell;

        public StoreActivityLauncher(ConsoleShell shell)
        {
            _shell = shell;
        }

        public void RedirectToPbAppStorePage() => _shell.Print("[opens] the app's page in the store");
    }

    /// <summary>
    /// As on Android: no review prompt is shown.
    /// </summary>
    public class ReviewRequestor : IReviewRequestor
    {
        public bool RequestReview() => false;
    }

    /// <summary>
    /// A phone-sized screen with no bars.
    /// </summary>
    public class ScreenHelperDroid : IScreenHelper
    {
        public Rectangle ScreenSize => new Rectangle(0, 0, 411, 731);

        public Thickness ScreenOffsets => new Thickness(0);
    }

    public class PopupNavigationDroid : IPopupNavigation
    {
        private readonly ConsoleShell _shell;

        public PopupNavigationDroid(ConsoleShell shell)
        {
            _shell = shell;
        }

        public void AddPopup(BasePopupPage page) => _shell.Print($"[popup] {page.BindingContext?.GetType().Name}");

        public void RemovePopup(BasePopupPage page)
        {
        }

        public void RemoveLastPopup()
        {
        }
    }

    /// <summary>
    /// Saves the PDF under the data folder's "exports" and prints where; a failed request gives an
    /// empty string, as on Android.
    /// </summary>
    public class PdfHandler : IPdfHandler
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ConsoleShell _shell;

        public PdfHandler(IHttpClientFactory httpClientFactory, ConsoleShell shell)
        {
            _httpClientFactory = httpClientFactory;
            _shell = shell;
        }

        public async Task<string> DownloadPdf(string url, string localfilename = null, bool isPbHosted = true)
        {
            var options = new HttpServiceOptions { ClientType = isPbHosted ? HttpClientType.PbClient : HttpClientType.ExternalClient, RequestTaskType = HttpRequestTaskType.AwaitableLongTimeOut };
            var request = new HttpRequestMessage(HttpMethod.Get, new Uri(url));
            request.Headers.Add("PbRequestOptionsHeader", options.ToJson());
            var response = await _httpClientFactory.GetHttpClient(options.ClientType).SendAsync(request);
            if (!response.IsSuccessStatusCode)
                return string.Empty;

            var fileName = response.Content.Headers.ContentDisposition?.FileName
                ?? (string.IsNullOrWhiteSpace(localfilename) ? $"dranono_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.pdf" : localfilename);
            var folder = Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "exports")).FullName;
            var path = Path.GetFullPath(Path.Combine(folder, fileName));
            if (!path.StartsWith(folder + Path.DirectorySeparatorChar))
                return string.Empty;
            File.WriteAllBytes(path, await response.Content.ReadAsByteArrayAsync());
            return path;
        }

        public void ViewPdf(string localPath) => _shell.Print($"[opens] PDF {localPath}");
    }

    /// <summary>
    /// Measures as a fixed-width font: half the font size a character, wrapped to the width.
    /// </summary>
    public class TextMeterUtil : ITextMeterUtil
    {
        public Size MeasureTextSize(string text, double width, double fontSize, string fontName = null, bool executeOnUIThread = false)
        {
            var textWidth = (text ?? string.Empty).Length * fontSize / 2;
            var lines = Math.Max(1, Math.Ceiling(textWidth / width));
            return new Size(Math.Min(textWidth, width), lines * fontSize * 1.2);
        }
    }
}

namespace Dranono.Mobile.Droid.Services.PushNotifications
{
    /// <summary>
    /// No push service can be reached: registering gives no token and no notification arrives.
    /// </summary>
    public class PushNotificationManager : IPushNotificationManager
    {
        public event PushNotificationTokenRefreshedEventHandler OnTokenRefreshed;
        public event PushNotificationOpenedEventHandler OnNotificationOpened;
        public event PushNotificationReceivedEventHandler OnNotificationReceived;

        public string CurrentToken => string.Empty;

        public Task RegisterForPushNotifications() => Task.CompletedTask;

        public void UnregisterForPushNotifications(bool disable = false)
        {
        }
    }

    /// <summary>
    /// A push message that arrives is shown as the phone's notification, with the title and text
    /// ELDALIA's NotificationMessageProvider gives for its type and data; the next input line answers
    /// it: "Open" taps it, which brings MainView forward with the message's data (MainView.OnResume).
    /// </summary>
    public class AndroidPushNotificationHandler : IPushNotificationHandler
    {
        private readonly ConsoleShell _shell;

        public AndroidPushNotificationHandler(ConsoleShell shell)
        {
            _shell = shell;
        }

        public void OnOpened(IDictionary<string, object> data)
        {
        }

        public void OnReceived(IDictionary<string, object> data)
        {
            string Value(string key) => data.TryGetValue(key, out var value) ? $"{value}" : string.Empty;
            var (title, text) = NotificationMessageProvider.GeTitleAndMessage(Value("messageType"), Value("messageData"));
            _shell.Ui.Post(async () =>
            {
                var answer = await _shell.Ask($"[notification] {title}: {text} [Open / Dismiss]");
                if (string.Equals(answer, "Open", StringComparison.OrdinalIgnoreCase))
                    await ProcessPushNotification(Value("id"), Value("userid"));
            });
        }

        /// <summary>
        /// MainView.ProcessPushNotification, for a tapped notification: with a user logged in, one
        /// for another user is refused; else it opens where NotificationsController.ViewItem sends
        /// it, or, where that can't, on the notifications screen (refreshed if already in front).
        /// </summary>
        private async Task ProcessPushNotification(string id, string userid)
        {
            if (!AuthenticationHelper.LoggedInUser.IsLoggedIn)
                return;
            if (int.TryParse(userid, out var notificationUserId) && !AuthenticationHelper.LoggedInUser.Id.Equals(notificationUserId))
            {
                IoC.Container.Get<IMessageDialog>().Alert("The notification you received is for another person. To view this notification they need to login.", null, "OK", null);
                return;
            }

            var opened = false;
            try
            {
                opened = await IoC.Container.Get<INotificationsController>().ViewItem(id);
            }
            catch (Exception ex)
            {
                IoC.Container.Get<IEventTrackerService>().TrackException(ex, EventAreaTypes.PushNotification, "MainView.ProcessPushNotification");
            }

            if (opened)
                return;
            var navigation = IoC.Container.Get<INavigationService>();
            if (navigation.IsViewModelTopOfStack(typeof(NotificationsViewModel)))
                IoC.Container.Get<IAppMessagingCenter>().PublishNotificationsRefreshRequiredMessage(this);
            else
                await navigation.Navigate<NotificationsViewModel>();
        }
    }
}

namespace Dranono.Mobile.Droid.Services.FirebasePlatform
{
    public class FirebaseAppManager : IFirebaseAppManager
    {
        public string Token => string.Empty;
        public string SenderId => string.Empty;
        public int AppsCount => 0;
    }
}

namespace Dranono.Mobile.Droid.Services.Http
{
    /// <summary>
    /// As the Android one leaves it: a retried request goes again unchanged.
    /// </summary>
    public class RetryRequestUpdater : IRetryRequestUpdater
    {
        public Task UpdateRequest(HttpRequestMessage request, Context context) => Task.CompletedTask;
    }
}

namespace Dranono.Mobile.Droid.Services.Authentication
{
    /// <summary>
    /// The login token: the project's own SHA-256 string hash.
    /// </summary>
    public class LoginCryptoService : ILoginCryptoService
    {
        public string GenerateHash(string data) => data.ComputeHash();
    }

    /// <summary>
    /// The encrypted site-config values stay encrypted: nothing is decrypted here.
    /// </summary>
    public class CryptoService : ICryptoService
    {
        public string Encrypt(string textToEncrypt, string encryptionPassword) => null;

        public string Decrypt(string encryptedText, string encryptionPassword) => null;
    }
}

namespace Dranono.Mobile.Droid.Services
{
    /// <summary>
    /// Keeps the collected messages; the clipboard is the console's output.
    /// </summary>
    public class LocalLoggingService : ILocalLoggingService
    {
        private readonly List<string> _messages = new List<string>();
        private readonly ConsoleShell _shell;

        public LocalLoggingService(ConsoleShell shell)
        {
            _shell = shell;
        }

        public bool LocalCollectionEnabled { get; set; }

        public void LogMessage(string message)
        {
            if (LocalCollectionEnabled)
                _messages.Add(message);
        }

        public bool TransferMessagesToClipboard()
        {
            _messages.ForEach(_shell.Print);
            return _messages.Count > 0;
        }
    }

    public class ToolbarItemBadgeService : IToolbarItemBadgeService
    {
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }

        public void RefreshBadge(Page page, ToolbarItem item)
        {
        }

        public void SetBadge(Page page, ToolbarItem item, int value)
        {
        }

        public void SetInitalBadageValue(int value)
        {
        }
    }

    public class DeviceCalendar : IDeviceCalendar
    {
        private readonly ConsoleShell _shell;

        public DeviceCalendar(ConsoleShell shell)
        {
            _shell = shell;
        }

        public void AddEvent(string title, string description, string location, DateTime startDateTime, DateTime endDateTime)
            => _shell.Print($"[calendar] {title} at {location}, {startDateTime:g} to {endDateTime:g}");
    }

    /// <summary>
    /// Image loading needs no set-up here.
    /// </summary>
    public class FormsPlatformAccessService : IFormsPlatformAccessService
    {
        public void EnsureFFImageLoadingInitialized()
        {
        }
    }

    public class BadgeService : IBadgeService
    {
        public void SetBadgeService(int badgeNumber)
        {
        }

        public void ClearBadge()
        {
        }
    }

    public class StatusBarService : IStatusBarService
    {
        public void ShowStatusBar()
        {
        }

        public void HideStatusBar()
        {
        }
    }

    /// <summary>
    /// The app's version: the host's AppVersion setting.
    /// </summary>
    public class VersionService : IVersionService
    {
        private readonly HostSettings _settings;

        public VersionService(HostSettings settings)
        {
            _settings = settings;
        }

        public string GetVersionString() => _settings.AppVersion;
    }

    /// <summary>
    /// The Xamarin.Forms application's properties.
    /// </summary>
    public class FormsPropertyStoreService : IFormsPropertyStoreService
    {
        public Task<IDictionary<string, object>> GetProperties() => Task.FromResult(Application.Current?.Properties ?? new Dictionary<string, object>());
    }
}
