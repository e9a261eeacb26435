using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xamarin.Forms;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Common.Infrastructure.Environment;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Droid.Services;
using Dranono.Mobile.Droid.Utils;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Xamarin.Forms.Internals;

namespace Dranono.Mobile.ConsoleHost
{
    /// <summary>
    /// Does what the Android host does before the first screen: Droid Setup.CreateApp (the
    /// registrations in its order, the environment and the event tracker), the presenter, the
    /// Xamarin.Forms application as MainView makes it, then NativeApp and the app start.
    /// </summary>
    public static class Setup
    {
        public static async Task<ConsolePresenter> Start(HostSettings settings, ConsoleShell shell, string link = null)
        {
            var presenter = Register(settings, shell);
            // SplashScreen.OnCreate: a link the app is opened with is stored for the home page.
            if (link != null)
                Droid.IntentHandler.ParseAndroidDeepLink(link, true);
            await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
            return presenter;
        }

        /// <summary>
        /// Everything before the app start: the container as the app builds it, NativeApp and
        /// the Xamarin.Forms application.
        /// </summary>
        public static ConsolePresenter Register(HostSettings settings, ConsoleShell shell)
        {
            // SplashScreen.OnCreate: crashes from here on are reported before the program ends.
            GlobalExceptionHandler.Subscribe();
            Directory.CreateDirectory(settings.DataFolder);
            Xamarin.Essentials.FileSystem.AppDataDirectory = settings.DataFolder;
            var fix = settings.Location.Split(',');
            if (fix.Length == 2 && double.TryParse(fix[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(fix[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                Xamarin.Essentials.Geolocation.Fix = new Xamarin.Essentials.Location { Latitude = latitude, Longitude = longitude };
            // InternalFileStorageUtil keeps its files in the Personal folder, the user's home here;
            // that folder is its Documents, which must exist, or the current folder is used.
            Environment.SetEnvironmentVariable("HOME", settings.DataFolder);
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            InitLog(settings.DataFolder);

            MvxIoCContainer.Initialize();
            Mvx.IoCProvider.RegisterSingleton(settings);
            Mvx.IoCProvider.RegisterSingleton(shell);
            var logProvider = new NLogLogProvider();
            Mvx.IoCProvider.RegisterSingleton<IMvxLogProvider>(logProvider);
            Mvx.IoCProvider.RegisterSingleton(logProvider.GetLogFor("Dranono"));
            Mvx.IoCProvider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            Mvx.IoCProvider.RegisterType<IMvxViewModelLocator, MvxDefaultViewModelLocator>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxViewModelLoader, MvxViewModelLoader>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();

            Droid.IoCModule.RegisterSingletons();
            Droid.IoCModule.RegisterInstance();

            Core.IoCModule.LazyRegisterSingletons();
            Mvx.IoCProvider.RegisterSingleton<ITaskRunner>(new ConsoleTaskRunner(shell));
            Core.IoCModule.RegisterSingletons();
            Core.IoCModule.RegisterInstance();

            Dranono.Mobile.Services.IoCModule.LazyRegisterSingletons();
            Dranono.Mobile.Services.IoCModule.RegisterSingletons();
            Dranono.Mobile.Services.IoCModule.RegisterInstance();

            Shared.IoCModule.LazyRegisterSingletons();
            Shared.IoCModule.RegisterInstance();

            InitEnvironment();
            InitEventTrackingService();

            var app = new NativeApp();
            Mvx.IoCProvider.RegisterSingleton<IMvxApplication>(app);

            var presenter = new ConsolePresenter(Mvx.IoCProvider.Resolve<IMvxLog>(), shell);
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            Mvx.IoCProvider.RegisterSingleton<INavigationStackSupport>(presenter);
            shell.Presenter = presenter;

            app.Initialize();

            Device.PlatformServices = new FormsPlatformServices();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>((FormsPlatformServices)Device.PlatformServices);
            Application.Current = new AppXF();
            return presenter;
        }

        /// <summary>
        /// The log goes to dranono.log in the data folder, so the console shows only the screens.
        /// </summary>
        private static void InitLog(string dataFolder)
        {
            var config = new LoggingConfiguration();
            config.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, new FileTarget("file") { FileName = Path.Combine(dataFolder, "dranono.log") });
            LogManager.Configuration = config;
        }

        private static void InitEnvironment()
        {
            try
            {
                Mvx.IoCProvider.Resolve<IEnvironmentConfigProvider>().Initialize();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error("InitDeveloperMode Error: " + ex.Message);
                IoC.Container.TryGet<IEventTrackerService>()?.TrackException(ex, EventAreaTypes.None, "InitDeveloperMode", "Error initialising developer mode");
            }
        }

        private static void InitEventTrackingService()
        {
            var environmentConfig = EnvironmentConfigProvider.GetEnvironmentOverride(new InternalFileStorageUtil());
            if (environmentConfig != null && environmentConfig.Environment == PbEnvironment.Dev)
                EventTrackerService.Init(null, false);
            else
                EventTrackerService.Init(null, Mvx.IoCProvider.Resolve<IPreferencesProvider>().GetAnalyticsEnabled());
        }
    }
}
