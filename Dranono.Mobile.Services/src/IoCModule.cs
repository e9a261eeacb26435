/*
 * Registers the services layer's types with the MvvmCross IoC container in three groups that
 * differ only in lifetime. The first group creates one instance of each type when it is first
 * resolved, the second builds two objects at once and exposes each under two interfaces, and the
 * third creates a new object on every resolve. Most remote services in the third group are not
 * concrete classes but the result of IHttpServiceFactory.For<T> with a client type, so they all
 * depend on the lazily registered factory. Registration only records how to build a type, so the
 * methods must run before anything resolves these interfaces.
 */
using Dranono.Mobile.Services.Account.Services;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.BookVal.Services;
using Dranono.Mobile.Services.BookVal.Services.Interfaces;
using Dranono.Mobile.Services.Common.Authentication.Services;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.Common.Services.Storage.Cache.Provider;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications.Provider;
using Dranono.Mobile.Services.Common.Services.Storage.Secure;
using Dranono.Mobile.Services.Diary.Services.Interfaces;
using Dranono.Mobile.Services.Feedback.Services;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;
using Dranono.Mobile.Services.Google.Services;
using Dranono.Mobile.Services.Google.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services;
using Dranono.Mobile.Services.Messaging.Services.Interfaces;
using Dranono.Mobile.Services.Notifications.Services.Interfaces;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Services;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;
using Dranono.Mobile.Services.Services;
using Dranono.Mobile.Services.SiteConfig;
using Dranono.Mobile.Services.SiteConfig.Interfaces;
using Dranono.Mobile.Services.SiteConfig.Providers;
using Dranono.Mobile.Services.Viewings.Services;
using Dranono.Mobile.Services.Viewings.Services.Interfaces;
using MvvmCross;
using MvvmCross.IoC;

namespace Dranono.Mobile.Services
{
    /// <summary>
    /// Groups the registrations by lifetime so the host can call each group on its own; nothing
    /// here tracks whether a method has already run.
    /// </summary>
    public static class IoCModule
    {
        /// <summary>
        /// Each type is built only when it is first resolved, and the container then returns that
        /// same object to every consumer. This keeps construction cost off startup and lets these
        /// types depend on one another in any registration order.
        /// </summary>
        public static void LazyRegisterSingletons()
        {
            // Every factory lambda in RegisterInstance resolves this interface, so the first
            // resolve of any of those services creates the single HttpServiceFactory that all of
            // them share.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IHttpServiceFactory, HttpServiceFactory>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserSessionController, UserSessionController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRegionService, RegionService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISecureStorageService, SecureStorageService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IConnectivityService, ConnectivityService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IGeoLocationService, GeoLocationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPermissionsService, PermissionsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRedirectionService, RedirectionService>();
            // Both LiteDB providers are singletons, so all callers share one provider object per
            // cache rather than each opening its own.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICacheStorageService, LiteDbCacheStorageProvider>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INotificationCacheStorageService, LiteDbNotificationCacheStorageProvider>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILoginServiceController, LoginServiceController>();
        }

        /// <summary>
        /// IoCConstruct builds the object at once and injects its constructor arguments right away,
        /// so those dependencies must already be registered when this method is called, unlike the
        /// lazy group above.
        /// </summary>
        public static void RegisterSingletons()
        {
            // One SiteConfigProvider is built here and kept in a local so the same instance can be
            // registered twice.
            var siteConfigProvider = Mvx.IoCProvider.IoCConstruct<SiteConfigProvider>();
            // Registering the same object under both interfaces means state changed through
            // ISiteConfigUpdater is the state read through ISiteConfigProvider. Two separate
            // registrations would give readers an object that never sees the updates.
            Mvx.IoCProvider.RegisterSingleton<ISiteConfigProvider>(siteConfigProvider);
            Mvx.IoCProvider.RegisterSingleton<ISiteConfigUpdater>(siteConfigProvider);

            // As with the site config provider, one HttpClientFactory instance backs two
            // interfaces.
            var httpClientFactory = Mvx.IoCProvider.IoCConstruct<HttpClientFactory>();
            Mvx.IoCProvider.RegisterSingleton<IHttpClientFactory>(httpClientFactory);
            // Consumers of the cancellation manager get the same object that serves
            // IHttpClientFactory, so cancellation state kept inside it applies to the clients that
            // factory hands out.
            Mvx.IoCProvider.RegisterSingleton<IHttpRequestCancellationTokenManager>(httpClientFactory);
        }

        /// <summary>
        /// Despite the name, everything here is registered per resolve, so each consumer gets a
        /// fresh object and no state is shared between them. Only two registrations, app
        /// configuration and Google Places, pass ExternalClient to the factory, and every other
        /// factory-built service passes PbClient.
        /// </summary>
        public static void RegisterInstance()
        {
            // These three concrete types are built by constructor injection on every resolve, so
            // whatever they hold lasts only as long as the object that received them.
            Mvx.IoCProvider.RegisterType<IFeatureService, FeatureService>();
            Mvx.IoCProvider.RegisterType<IWorkFlowStepTypeRulesService, WorkFlowStepTypeRulesService>();
            Mvx.IoCProvider.RegisterType<IAuthenticationCacheController, AuthenticationCacheController>();
            // The namespace-qualified name is needed because inside Dranono.Mobile.Services a bare
            // SiteConfig binds to the imported SiteConfig namespace, not to the class.
            Mvx.IoCProvider.RegisterType<ISiteConfig, SiteConfig.SiteConfig>();

            //diary
            Mvx.IoCProvider.RegisterType<IDiaryService, IHttpServiceFactory>(factory => factory.For<IDiaryService>(HttpClientType.PbClient));
            // Appointments is built as a concrete GraphQL class through constructor injection
            // rather than through the HTTP service factory, unlike the diary service just above.
            Mvx.IoCProvider.RegisterType<IAppointmentsService, AppointmentsGraphQLService>();

            //offers

            Mvx.IoCProvider.RegisterType<IOfferService, IHttpServiceFactory>(factory => factory.For<IOfferService>(HttpClientType.PbClient));
            // Each of these overloads resolves IHttpServiceFactory first and then calls the
            // lambda, so every resolve of an offers-area interface runs For<T> again with
            // PbClient.
            Mvx.IoCProvider.RegisterType<ILettingsService, IHttpServiceFactory>(factory => factory.For<ILettingsService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<ITenantService, IHttpServiceFactory>(factory => factory.For<ITenantService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<ILandlordService, IHttpServiceFactory>(factory => factory.For<ILandlordService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IBuyerOfferService, IHttpServiceFactory>(factory => factory.For<IBuyerOfferService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IBuyerNegotiationService, IHttpServiceFactory>(factory => factory.For<IBuyerNegotiationService>(HttpClientType.PbClient));
            // The closed generic base interface gets its own registration. Without it, a consumer
            // that asks for IBaseNegotiationService of the buyer response model cannot be
            // resolved, even though IBuyerNegotiationService is registered.
            Mvx.IoCProvider.RegisterType<IBaseNegotiationService<Offers.Models.Response.BuyerNegotiationResponseModel>, IHttpServiceFactory>(factory => factory.For<IBaseNegotiationService<Offers.Models.Response.BuyerNegotiationResponseModel>>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<ISellerNegotiationService, IHttpServiceFactory>(factory => factory.For<ISellerNegotiationService>(HttpClientType.PbClient));
            // This is the seller counterpart of the buyer base registration and follows the same
            // reasoning, keyed by the seller response model type.
            Mvx.IoCProvider.RegisterType<IBaseNegotiationService<Offers.Models.Response.SellerNegotiationResponseModel>, IHttpServiceFactory>(factory => factory.For<IBaseNegotiationService<Offers.Models.Response.SellerNegotiationResponseModel>>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<INopsService, IHttpServiceFactory>(factory => factory.For<INopsService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IOfferLawyerService, IHttpServiceFactory>(factory => factory.For<IOfferLawyerService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IOffersServiceV3, IHttpServiceFactory>(factory => factory.For<IOffersServiceV3>(HttpClientType.PbClient));

            //viewings
            Mvx.IoCProvider.RegisterType<IViewingService, IHttpServiceFactory>(factory => factory.For<IViewingService>(HttpClientType.PbClient));
            // The viewing interfaces each get their own factory call, so IViewingService and
            // IViewingServiceV2 resolve to separate objects.
            Mvx.IoCProvider.RegisterType<IAgentDetailsService, IHttpServiceFactory>(factory => factory.For<IAgentDetailsService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IViewingServiceV2, IHttpServiceFactory>(factory => factory.For<IViewingServiceV2>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IViewingSellerService, IHttpServiceFactory>(factory => factory.For<IViewingSellerService>(HttpClientType.PbClient));

            //property search
            Mvx.IoCProvider.RegisterType<IPropertySearchService, IHttpServiceFactory>(factory => factory.For<IPropertySearchService>(HttpClientType.PbClient));

            //locations
            Mvx.IoCProvider.RegisterType<ILocationService, IHttpServiceFactory>(factory => factory.For<ILocationService>(HttpClientType.PbClient));

            // Property
            Mvx.IoCProvider.RegisterType<IPropertyDetailService, IHttpServiceFactory>(factory => factory.For<IPropertyDetailService>(HttpClientType.PbClient));

            // RC
            Mvx.IoCProvider.RegisterType<IRegulatoryCertificateService, IHttpServiceFactory>(factory => factory.For<IRegulatoryCertificateService>(HttpClientType.PbClient));
            //valuations
            Mvx.IoCProvider.RegisterType<IValuationService, IHttpServiceFactory>(factory => factory.For<IValuationService>(HttpClientType.PbClient));

            // GraphQL
            Mvx.IoCProvider.RegisterType<IGraphQLService, IHttpServiceFactory>(factory => factory.For<IGraphQLService>(HttpClientType.PbClient));
            // Messaging is a concrete GraphQL class built by constructor injection, registered
            // right after the IGraphQLService factory registration.
            Mvx.IoCProvider.RegisterType<IMessagingService, MessagingGraphQLService>();

            //Notifications
            Mvx.IoCProvider.RegisterType<INotificationsCoreService, IHttpServiceFactory>(factory => factory.For<INotificationsCoreService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<INotificationRegistrationService, IHttpServiceFactory>(factory => factory.For<INotificationRegistrationService>(HttpClientType.PbClient));

            //Account
            Mvx.IoCProvider.RegisterType<IPrivacyConsentService, IHttpServiceFactory>(factory => factory.For<IPrivacyConsentService>(HttpClientType.PbClient));
            // All account-area services below follow one pattern. Each maps an interface to
            // For<T>(PbClient), and a new object comes back on every resolve.
            Mvx.IoCProvider.RegisterType<IProfileService, IHttpServiceFactory>(factory => factory.For<IProfileService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IContactDetailsService, IHttpServiceFactory>(factory => factory.For<IContactDetailsService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IRegistrationService, IHttpServiceFactory>(factory => factory.For<IRegistrationService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<ILoginService, IHttpServiceFactory>(factory => factory.For<ILoginService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IAccountService, IHttpServiceFactory>(factory => factory.For<IAccountService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IMarketingPreferencesService, IHttpServiceFactory>(factory => factory.For<IMarketingPreferencesService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IComplianceSalesService, IHttpServiceFactory>(factory => factory.For<IComplianceSalesService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IPropertyOwnerService, IHttpServiceFactory>(factory => factory.For<IPropertyOwnerService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IPriceChangeRequestService, IHttpServiceFactory>(factory => factory.For<IPriceChangeRequestService>(HttpClientType.PbClient));
            // This registration and the track registration two lines down are concrete classes
            // built by constructor injection, mixed in with the factory-built account services.
            Mvx.IoCProvider.RegisterType<IPropertyGraphQLService, PropertyGraphQLService>();
            Mvx.IoCProvider.RegisterType<IPropertyTrackService, IHttpServiceFactory>(factory => factory.For<IPropertyTrackService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IPropertyTrackGraphQLService, PropertyTrackGraphQLService>();

            //app config
            Mvx.IoCProvider.RegisterType<IAppConfigurationService, IHttpServiceFactory>(factory => factory.For<IAppConfigurationService>(HttpClientType.ExternalClient));

            //Feedback
            Mvx.IoCProvider.RegisterType<IFeedbackService, IHttpServiceFactory>(factory => factory.For<IFeedbackService>(HttpClientType.PbClient));
            // The feedback detail interface maps to TempFeedbackDetailsService, a concrete class
            // built by the container, while IFeedbackService just above comes from the HTTP
            // factory.
            Mvx.IoCProvider.RegisterType<IFeedbackDetailService, TempFeedbackDetailsService>();

            //Property
            Mvx.IoCProvider.RegisterType<IPropertyService, IHttpServiceFactory>(factory => factory.For<IPropertyService>(HttpClientType.PbClient));
            // IPropertyService and IPropertyServiceV3 are registered as separate factory calls, so
            // consumers of each version get their own object.
            Mvx.IoCProvider.RegisterType<IPropertyServiceV3, IHttpServiceFactory>(factory => factory.For<IPropertyServiceV3>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<IReportService, IHttpServiceFactory>(factory => factory.For<IReportService>(HttpClientType.PbClient));
            Mvx.IoCProvider.RegisterType<ICallbackService, IHttpServiceFactory>(factory => factory.For<ICallbackService>(HttpClientType.PbClient));

            //Postcodes
            Mvx.IoCProvider.RegisterType<IPostcodeService, IHttpServiceFactory>(factory => factory.For<IPostcodeService>(HttpClientType.PbClient));

            //Time Zones
            Mvx.IoCProvider.RegisterType<ITimeZoneFinderService, IHttpServiceFactory>(factory => factory.For<ITimeZoneFinderService>(HttpClientType.PbClient));
            // The home GraphQL service is a concrete class constructed by the container with its
            // dependencies injected on each resolve.
            Mvx.IoCProvider.RegisterType<IHomeGraphQLService, HomeGraphQLService>();
            
            //Geocode
            Mvx.IoCProvider.RegisterType<IPBGeocodeService, IHttpServiceFactory>(factory => factory.For<IPBGeocodeService>(HttpClientType.PbClient));

            //Google services
            Mvx.IoCProvider.RegisterType<IGooglePlacesService, IHttpServiceFactory>(factory => factory.For<IGooglePlacesService>(HttpClientType.ExternalClient));
            // Unlike the Places registration just above, which goes through the factory with
            // ExternalClient, the static maps service is a concrete class built by constructor
            // injection.
            Mvx.IoCProvider.RegisterType<IGoogleMapsStaticService, GoogleMapsStaticService>();
        }
    }
}
