/*
 * Points the MvvmCross container at either demo implementations or live ones for the same
 * twenty-one service interfaces, so one call switches the whole set. A later registration for an
 * interface replaces the earlier one, so calling this again flips modes; objects already resolved
 * keep the implementation they were built with. Live services mostly come from IHttpServiceFactory
 * on the PbClient client, while messaging, appointments and the property GraphQL service use
 * concrete GraphQL classes.
 */
using Dranono.Mobile.Services.Account.Services.Demo;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services;
using Dranono.Mobile.Services.Appointments.Services.Demo;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.BookVal.Services.Demo;
using Dranono.Mobile.Services.BookVal.Services.Interfaces;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Demo;
using Dranono.Mobile.Services.Feedback.Services.Demo;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services;
using Dranono.Mobile.Services.Messaging.Services.Demo;
using Dranono.Mobile.Services.Messaging.Services.Interfaces;
using Dranono.Mobile.Services.Notifications.Services.Demo;
using Dranono.Mobile.Services.Notifications.Services.Interfaces;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Demo;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Demo;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Viewings.Services.Demo;
using Dranono.Mobile.Services.Viewings.Services.Interfaces;
using MvvmCross;
using MvvmCross.IoC;

namespace Dranono.Mobile.Services.InversionOfControl
{
    public static class DemoRebindings
    {
        /// <summary>
        /// True registers the demo classes, false the live ones; both branches cover the same
        /// interfaces, so no interface keeps a binding from the other mode after a call.
        /// </summary>
        public static void RebindServices(bool demoMode)
        {
            if (demoMode)
            {
                // RegisterType builds a new instance on each resolve rather than sharing one.
                Mvx.IoCProvider.RegisterType<IViewingService, ViewingsDemoService>();
                Mvx.IoCProvider.RegisterType<IProfileService, ProfileDemoService>();
                Mvx.IoCProvider.RegisterType<IPrivacyConsentService, PrivacyConsentDemoService>();
                Mvx.IoCProvider.RegisterType<IMessagingService, MessagingDemoService>();
                Mvx.IoCProvider.RegisterType<IPropertyService, PropertyDemoService>();
                Mvx.IoCProvider.RegisterType<IComplianceSalesService, ComplicanceSalesDemoService>();
                Mvx.IoCProvider.RegisterType<IReportService, ReportDemoService>();
                Mvx.IoCProvider.RegisterType<IOfferService, OfferDemoService>();
                Mvx.IoCProvider.RegisterType<IOffersServiceV3, OfferDemoServiceV3>();
                // The same demo class serves both the specific and the generic negotiation
                // interface; resolving each gives separate instances.
                Mvx.IoCProvider.RegisterType<ISellerNegotiationService, SellerNegotiationDemoService>();
                Mvx.IoCProvider.RegisterType<IBaseNegotiationService<SellerNegotiationResponseModel>, SellerNegotiationDemoService>();
                Mvx.IoCProvider.RegisterType<IBuyerNegotiationService, BuyerNegotiationDemoService>();
                Mvx.IoCProvider.RegisterType<IBaseNegotiationService<BuyerNegotiationResponseModel>, BuyerNegotiationDemoService>();
                Mvx.IoCProvider.RegisterType<IPropertyTrackService, PropertyTrackDemoService>();
                Mvx.IoCProvider.RegisterType<INotificationsCoreService, NotificationsCoreDemoService>();
                Mvx.IoCProvider.RegisterType<IPropertyDetailService, PropertyDetailDemoService>();
                Mvx.IoCProvider.RegisterType<IValuationService, ValuationDemoService>();
                Mvx.IoCProvider.RegisterType<IFeedbackService, FeedbackDemoService>();
                Mvx.IoCProvider.RegisterType<IPropertyServiceV3, PropertyDemoServiceV3>();
                Mvx.IoCProvider.RegisterType<IAppointmentsService, AppointmentsDemoService>();
                Mvx.IoCProvider.RegisterType<IPropertyGraphQLService, PropertyGraphQLDemoService>();
            }
            else
            {
                // The factory-taking overload resolves IHttpServiceFactory only when
                // IViewingService is itself resolved, so the factory must be registered by then,
                // not before this call.
                Mvx.IoCProvider.RegisterType<IViewingService, IHttpServiceFactory>(factory => factory.For<IViewingService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IProfileService, IHttpServiceFactory>(factory => factory.For<IProfileService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IPrivacyConsentService, IHttpServiceFactory>(factory => factory.For<IPrivacyConsentService>(HttpClientType.PbClient));
                // Messaging is built by the container from a concrete class, so its constructor
                // dependencies must be registered; it bypasses the HTTP factory.
                Mvx.IoCProvider.RegisterType<IMessagingService, MessagingGraphQLService>();
                Mvx.IoCProvider.RegisterType<IPropertyService, IHttpServiceFactory>(factory => factory.For<IPropertyService>(HttpClientType.PbClient));
                // Registered earlier than in the demo branch; order does not matter since each
                // interface is registered once per call.
                Mvx.IoCProvider.RegisterType<IPropertyServiceV3, IHttpServiceFactory>(factory => factory.For<IPropertyServiceV3>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IComplianceSalesService, IHttpServiceFactory>(factory => factory.For<IComplianceSalesService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IReportService, IHttpServiceFactory>(factory => factory.For<IReportService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IOfferService, IHttpServiceFactory>(factory => factory.For<IOfferService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IOffersServiceV3, IHttpServiceFactory>(factory => factory.For<IOffersServiceV3>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<ISellerNegotiationService, IHttpServiceFactory>(factory => factory.For<ISellerNegotiationService>(HttpClientType.PbClient));
                // Gets its own factory-made client, separate from the one for
                // ISellerNegotiationService, even though the demo branch uses one class for both.
                Mvx.IoCProvider.RegisterType<IBaseNegotiationService<SellerNegotiationResponseModel>, IHttpServiceFactory>(factory => factory.For<IBaseNegotiationService<SellerNegotiationResponseModel>>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IBuyerNegotiationService, IHttpServiceFactory>(factory => factory.For<IBuyerNegotiationService>(HttpClientType.PbClient));
                // Same split as the seller pair: the buyer interface and its generic base each get
                // a factory client.
                Mvx.IoCProvider.RegisterType<IBaseNegotiationService<BuyerNegotiationResponseModel>, IHttpServiceFactory>(factory => factory.For<IBaseNegotiationService<BuyerNegotiationResponseModel>>(HttpClientType.PbClient));
                // Each factory call in this branch passes HttpClientType.PbClient, so all the
                // HTTP-backed services share one client type.
                Mvx.IoCProvider.RegisterType<IFeedbackService, IHttpServiceFactory>(factory => factory.For<IFeedbackService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IPropertyTrackService, IHttpServiceFactory>(factory => factory.For<IPropertyTrackService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<INotificationsCoreService, IHttpServiceFactory>(factory => factory.For<INotificationsCoreService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IPropertyDetailService, IHttpServiceFactory>(factory => factory.For<IPropertyDetailService>(HttpClientType.PbClient));
                Mvx.IoCProvider.RegisterType<IValuationService, IHttpServiceFactory>(factory => factory.For<IValuationService>(HttpClientType.PbClient));
                // Like messaging, appointments and property GraphQL use concrete classes resolved
                // by the container instead of the HTTP factory.
                Mvx.IoCProvider.RegisterType<IAppointmentsService, AppointmentsGraphQLService>();
                Mvx.IoCProvider.RegisterType<IPropertyGraphQLService, PropertyGraphQLService>();
            }
        }
    }
}
