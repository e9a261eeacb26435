using MvvmCross.Navigation;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Developer.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels.PriceChange;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Core.Registration.ViewModels;

// The app's navigation routes (ViewRouting), each to the view model that shows it. The web flows
// (booking, offers, checkout...) open in the native web view with the url their link gives.
[assembly: MvxNavigation(typeof(LoginViewModel), ViewRouting.LoginUrl)]
[assembly: MvxNavigation(typeof(InitializationHaltedViewModel), ViewRouting.InitializationHaltedUrl)]
[assembly: MvxNavigation(typeof(AppBlockedViewModel), ViewRouting.AppBlocked)]
[assembly: MvxNavigation(typeof(AccountPrivacyViewModel), ViewRouting.PrivacyConsentUrl)]
[assembly: MvxNavigation(typeof(ForgottenPasswordViewModel), ViewRouting.ForgottenPasswordUrl)]
[assembly: MvxNavigation(typeof(RegistrationViewModel), ViewRouting.Registration)]
[assembly: MvxNavigation(typeof(EditPersonalDetailsViewModel), ViewRouting.BuyerDetails)]
[assembly: MvxNavigation(typeof(PropertySearchViewModel), ViewRouting.PropertySearchUrl)]
[assembly: MvxNavigation(typeof(PropertySearchResultsViewModel), ViewRouting.PropertySearchResultsUrl)]
[assembly: MvxNavigation(typeof(PropertyDetailsViewModel), ViewRouting.ListingDetailsUrl)]
[assembly: MvxNavigation(typeof(PropertyListViewModel), ViewRouting.PropertyList)]
[assembly: MvxNavigation(typeof(PropertyListViewModel), ViewRouting.PropertiesUrl)]
[assembly: MvxNavigation(typeof(MyPropertyViewModel), ViewRouting.PropertyDetails)]
[assembly: MvxNavigation(typeof(PerformanceReportViewModel), ViewRouting.PerformanceReport)]
[assembly: MvxNavigation(typeof(PropertyPriceChangePart1ViewModel), ViewRouting.PropertyPriceChangePart1)]
[assembly: MvxNavigation(typeof(PropertyPriceChangePart2ViewModel), ViewRouting.PropertyPriceChangePart2)]
[assembly: MvxNavigation(typeof(PropertyPriceChangePart3ViewModel), ViewRouting.PropertyPriceChangePart3)]
[assembly: MvxNavigation(typeof(CancelPropertyPriceChangeRequestViewModel), ViewRouting.CancelPropertyPriceChange)]
[assembly: MvxNavigation(typeof(OffersListTabsViewModel), ViewRouting.OffersListTabs)]
[assembly: MvxNavigation(typeof(FeedbackListViewModel), ViewRouting.FeedbackList)]
[assembly: MvxNavigation(typeof(MessagesThreadListViewModel), ViewRouting.MessagingThreads)]
[assembly: MvxNavigation(typeof(ChatViewModel), ViewRouting.MessagingChat)]
[assembly: MvxNavigation(typeof(AppointmentsListViewModel), ViewRouting.AppointmentList)]
[assembly: MvxNavigation(typeof(AppointmentDetailsViewModel), ViewRouting.AppointmentDetails)]
[assembly: MvxNavigation(typeof(BuyersHomeViewModel), ViewRouting.BuyersHomePage)]
[assembly: MvxNavigation(typeof(OnboardingViewModel), ViewRouting.Onboarding)]
[assembly: MvxNavigation(typeof(DevMainViewModel), ViewRouting.DevMainView)]
[assembly: MvxNavigation(typeof(DevLoginViewModel), ViewRouting.DevLoginView)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.NativeWebView)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.BookValSellOrLet)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.BookValExistingUserTerms)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.BookViewing)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.MakeOffer)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.OfferNegotiation)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.Checkout)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.InstructUs)]
[assembly: MvxNavigation(typeof(NativeWebViewModel), ViewRouting.SellerComplianceInformation)]
