// Stand-in for the Xamarin.Forms Android platform (Forms.Init): what Xamarin.Forms asks of a
// platform to build pages and resources off a device. Nothing is drawn.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Dranono.Mobile.ConsoleHost
{
    public class FormsPlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new ConsoleTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            => size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Large => 22, NamedSize.Title => 24, NamedSize.Header => 96, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 18 };

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Images are not drawn, so none is fetched.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult(Stream.Null);

        /// <summary>
        /// The app's isolated storage (UriImageSource keeps its image cache there) is a folder
        /// under the data folder.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "isolated-storage"));

        /// <summary>
        /// Device.OpenUri: the phone hands the link to the app for its kind (browser, mail...).
        /// </summary>
        public void OpenUriAction(Uri uri) => Mvx.IoCProvider.Resolve<ConsoleShell>().Print($"[opens] {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        private class FolderStorage : IIsolatedStorageFile
        {
            private readonly string _root;

            public FolderStorage(string root) => _root = root;

            private string PathOf(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(PathOf(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(PathOf(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(PathOf(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(PathOf(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
                => Task.FromResult<Stream>(new FileStream(PathOf(path), mode, access, share));
        }

        private class ConsoleTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}
