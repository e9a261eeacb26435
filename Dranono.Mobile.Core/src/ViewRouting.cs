/// <summary>
/// Gathers, in one static class in the global namespace, the route strings used for in-app and
/// external navigation. Every route except Close, MailClient and PhoneDialer uses the custom pba
/// scheme, and some use nested paths, such as the three numbered price-change steps. Close is a
/// full https web address. MailClient and PhoneDialer hold only the mailto: and tel: scheme
/// prefixes, which need an address or number after them. PropertiesUrl is the only route that ends
/// with a slash. The developer routes and AppBlocked come last.
/// </summary>
public static class ViewRouting
{
    public const string Close = "https://www.estate-agency.example/close";

    public const string LoginUrl = "pba://login";
    public const string InitializationHaltedUrl = "pba://halted";
    public const string PrivacyConsentUrl = "pba://privacyConsents";
    public const string ForgottenPasswordUrl = "pba://forgottenPassword";
    public const string ListingDetailsUrl = "pba://listingDetails";
    public const string PropertySearchUrl = "pba://propertysearch";
    public const string PropertiesUrl = "pba://properties/";
    public const string PropertySearchResultsUrl = "pba://propertyresults";
    public const string PropertyPriceChangePart1 = "pba://property/pricechange/part1";
    public const string PropertyPriceChangePart2 = "pba://property/pricechange/part2";
    public const string PropertyPriceChangePart3 = "pba://property/pricechange/part3";
    public const string CancelPropertyPriceChange = "pba://property/cancelpricechange";
    public const string BookValSellOrLet = "pba://bookval/sellOrLet";
    public const string BookValExistingUserTerms = "pba://bookval/existinguserterms";
    public const string MessagingThreads = "pba://messaging/threads";
    public const string Registration = "pba://registration";
    public const string OffersListTabs = "pba://offersListTabs";
    public const string FeedbackList = "pba://feedbackList";
    public const string MessagingChat = "pba://messagingchat/loginrequired";
    public const string MailClient = "mailto:";
    public const string PhoneDialer = "tel:";
    public const string AppointmentDetails = "pba://appointmentDetails";
    public const string AppointmentList = "pba://appointmentList";
    public const string MakeOffer = "pba://makeOffer";
    public const string OfferNegotiation = "pba://offerNegotiation";
    public const string Checkout = "pba://checkout";
    public const string BookViewing = "pba://bookViewing";
    public const string BuyerDetails = "pba://buyerDetails";
    public const string BuyersHomePage = "pba://buyersHomePage";
    public const string PerformanceReport = "pba://performanceReport";
    public const string SellerComplianceInformation = "pba://sellerComplianceInformation";
    public const string InstructUs = "pba://instructUs";
    public const string Onboarding = "pba://onboarding";
    public const string PropertyList = "pba://propertyList";
    public const string PropertyDetails = "pba://propertyDetails";
    public const string NativeWebView = "pba://nativeWebView";

    public const string DevMainView = "pba://devMainView";
    public const string DevLoginView = "pba://devLoginView";
    public const string AppBlocked = "pba://appBlocked";
}
