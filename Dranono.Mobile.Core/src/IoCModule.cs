/*
 * Registers the Core services with the MvvmCross IoC container in three groups: lazy singletons,
 * eagerly built singletons and per-resolve types. Singletons share one instance across every
 * consumer, while the types registered in RegisterInstance give a new object on each resolve. Each
 * group is a separate static method, so the app's setup must call all of them.
 */
using MvvmCross;
using MvvmCross.IoC;

using Dranono.Mobile.Core.Common.Formatters;
using Dranono.Mobile.Core.Helpers;
using Dranono.Mobile.Core.Interfaces;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels.Interfaces;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Core.Review.Views;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Environment;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Core.DeepLinking;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services;
using Dranono.Mobile.Core.Infrastructure.ViewModels.Stories;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services;
using Dranono.Mobile.Core.Infrastructure;

namespace Dranono.Mobile.Core
{
    public static class IoCModule
    {
        /// <summary>
        /// The container creates each of these on first resolve and then returns that same instance
        /// every time. Their constructors therefore run late and only once.
        /// </summary>
        public static void LazyRegisterSingletons()
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAddressSelectorHelper, AddressSelectorHelper>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPriceFormatter, PriceFormatter>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISearchCoordinator, SearchCoordinator>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IReviewController, ReviewController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INotificationsController, NotificationsController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPushNotificationsRegistrationManager, PushNotificationsRegistrationManager>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INavigationService, NavigationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserService, Common.Infrastructure.UserService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAppMessagingCenter, Common.Infrastructure.AppMessagingCenter>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPreferencesProvider, Common.Infrastructure.PreferencesProvider>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITaskRunner, TaskRunner>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDateTimeWrapper, DateTimeWrapper>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IGuidWrapper, GuidWrapper>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPrivacyAnalyticsService, Common.Infrastructure.PrivacySettingsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IStoryTimer, StoryTimer>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IHomePageNavigationService, HomePageNavigationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUrlProvider, UrlProvider>();
        }

        /// <summary>
        /// Builds the object at once, so IInternalFileStorageUtil must already be registered before
        /// this runs, or Resolve fails.
        /// </summary>
        public static void RegisterSingletons()
        {
            var envConfigProvider = new EnvironmentConfigProvider(Mvx.IoCProvider.Resolve<IInternalFileStorageUtil>());
            Mvx.IoCProvider.RegisterSingleton<IEnvironmentConfigProvider>(envConfigProvider);
            // The same object is registered under both interfaces, so configuration state is
            // shared between them.
            Mvx.IoCProvider.RegisterSingleton<IEnvironmentSupportProvider>(envConfigProvider);
        }

        /// <summary>
        /// RegisterType builds a new object on every resolve, so no state is shared between
        /// resolves.
        /// </summary>
        public static void RegisterInstance()
        {
            Mvx.IoCProvider.RegisterType<IAddressFormatter, AddressFormatter>();
            Mvx.IoCProvider.RegisterType<IDateFormatter, DateFormatter>();
            Mvx.IoCProvider.RegisterType<IDeveloperModeAuthService, DeveloperModeAuthService>();
			Mvx.IoCProvider.RegisterType<ILocationServiceWrapper, LocationServiceWrapper>();

            Mvx.IoCProvider.RegisterType<IDeepLinkingHandler, DeepLinkingHandler>();
            Mvx.IoCProvider.RegisterType<IValuationNavigator, ValuationNavigator>();
            Mvx.IoCProvider.RegisterType<IViewingNavigator, ViewingNavigator>();
            Mvx.IoCProvider.RegisterType<IOffersNavigationService, OffersNavigationService>();
            Mvx.IoCProvider.RegisterType<IStoryService, StoryService>();
            Mvx.IoCProvider.RegisterType<IStoryManager, StoryManager>();

            // Each resolve gives a fresh header view model with _isInitialised false, so a new one
            // loads its data on its first ViewAppeared.
            Mvx.IoCProvider.RegisterType<IHomeHeaderViewModel, HomeHeaderViewModel>();
        }
    }
}
