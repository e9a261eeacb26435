/*
 * Builds the app's web links from a base URL read from the site configuration in the IoC
 * container. The Website static constructor resolves services, loads the base URL and tracking
 * tags, and then applies host credentials once. RefreshLocate reloads the base URL and tags but
 * applies no credentials unless SetEnvironment is called after it. Most links are built on each
 * access by appending a path to BaseUrl, so they follow later changes. ThirdParty picks a survey
 * link once, by environment, and Paths holds fixed path segments.
 */
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;

using Dranono.Mobile.Services;

using Dranono.Mobile.Services.Common.Interfaces;

using Dranono.Mobile.Services.InversionOfControl;

using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Core.Common.Utils
{
    public static class Urls
    {
        public static class Website
        {
            public const string AppleStorePage = "itms-apps://itunes.apple.com/app/idYOUR_APPLE_APP_ID";

            public const string AndroidStorePage = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID";

            /// <summary>
            /// Links are appended to this base with no separator, so it needs a trailing slash; a
            /// base ending in "/" gives ".../account/home" for AccountHome.
            /// </summary>
            public static string BaseUrl { get; private set; }

            /// <summary>
            /// UTM tracking query string built in SetUp; only MortgageService uses it.
            /// </summary>
            private static string _urlAppTags;

            private static readonly string DeviceOsName;

            /// <summary>
            /// This runs once, before the first use of Website, so the container must already
            /// resolve the services used here. SetUp has to come before SetEnvironment because
            /// SetEnvironment reads BaseUrl. If this throws, the type cannot be initialized and
            /// stays unusable for the life of the process.
            /// </summary>
            static Website()
            {
                var deviceService = IoC.Container.Get<IDeviceService>();
                DeviceOsName = deviceService.RuntimePlatform().ToLower();
                SetUp();
                SetEnvironment();
            }

            /// <summary>
            /// Host credentials added by SetEnvironment are overwritten by the reloaded BaseUrl and
            /// are not applied again here.
            /// </summary>
            public static void RefreshLocate()
            {
                SetUp();
            }

            private static void SetUp()
            {
                var siteConfig = IoC.Container.Get<ISiteConfig>();
                var device = IoC.Container.Get<IDeviceService>();
                BaseUrl = siteConfig.BaseUrl;
                // On iOS this gives "utm_source=dranono+app&utm_medium=app&utm_campaign=iOS", and
                // on every other platform the campaign is "android".
                _urlAppTags = $"utm_source=dranono+app&utm_medium=app&utm_campaign={(device.IsiOS() ? "iOS" : "android")}";
            }

            public static void SetEnvironment()
            {
                // A blank base is skipped. A base that already holds '@', the URL userinfo
                // separator, is also left as it is.
                if (!string.IsNullOrWhiteSpace(BaseUrl) && !BaseUrl.Contains("@"))
                {
                    var environmentSupportProvider = IoC.Container.Get<IEnvironmentSupportProvider>();
                    BaseUrl = environmentSupportProvider.ApplyHostCredentials(BaseUrl);
                }
            }

            public static string AccountHome => BaseUrl + "account/home";

            public static string Terms => BaseUrl + "terms?viewer=app";

            public static string LettingsDisclaimer => BaseUrl + "terms/lettings-disclaimer";

            public static string FAQs => BaseUrl + "faqs";

            /// <summary>
            /// These fixed links do not depend on BaseUrl.
            /// </summary>
            public static string TopTips => "https://www.dranono.example/blog/post/top-tips-for-selling-your-home";

            public static string HowDoesItWork => "https://www.dranono.example/how-does-dranono-work";

            public static string HowToBoostAppeal => "https://www.dranono.example/blog/post/boost-your-kerb-appeal";

            /// <summary>
            /// Uses the tags from the most recent SetUp.
            /// </summary>
            public static string MortgageService => "https://www.dranono.example/financial-services/mortgages?" + _urlAppTags;

            public static string ManageSale => BaseUrl + "properties";

            public static string PropertSearch => BaseUrl + "search/property-for-sale";

            public static string ServiceAgreement => BaseUrl + "terms/service-agreement";

            public static string PrivacyPolicy => BaseUrlForAnonymousUser + "terms/privacy-policy?viewer=app";

            /// <summary>
            /// For offerId 42 this yields BaseUrl + "seller#!nops?offerId=42". Everything after '#'
            /// is a fragment, so the browser doesn't send it to the server.
            /// </summary>
            public static string ViewNops(int offerId) => $"{BaseUrl}seller#!nops?offerId={offerId}";

            /// <summary>
            /// For propertyId 7 this yields BaseUrl + "listing/7".
            /// </summary>
            public static string ViewAdvert(int propertyId) => $"{BaseUrl}listing/{propertyId}";

            /// <summary>
            /// Both branches return BaseUrl, so this equals BaseUrl even when it is null or blank.
            /// </summary>
            public static string BaseUrlForAnonymousUser
            {
                get
                {
                    if (!string.IsNullOrWhiteSpace(BaseUrl))
                    {
                        return BaseUrl;
                    }

                    return BaseUrl;
                }
            }
        }


        public static class ThirdParty
        {
            /// <summary>
            /// Static fields are initialized in the order they are written, so this is resolved
            /// before SearchSurvey reads it. The chosen survey link then stays fixed for the life
            /// of the process.
            /// </summary>
            private static readonly IEnvironmentConfigProvider _environmentConfig = IoC.Container.Get<IEnvironmentConfigProvider>();
            public static readonly string SearchSurvey = _environmentConfig.Config.Environment == PbEnvironment.Prod
                            ? "https://survey.survicate.com/YOUR_PROD_SURVEY_ID/?p=salesforce"
                            : "https://survey.survicate.com/YOUR_TEST_SURVEY_ID/?p=salesforce";
        }

        /// <summary>
        /// Bare path segments with no leading or trailing slash.
        /// </summary>
        public static class Paths
        {
            public const string TellMeMore = "tell-me-more";
            public const string BuyerDetails = "buyer-details";
            public const string BuyerQuestions = "buyer-questions";
            public const string SubmitOffer = "submit-offer";
            public const string OfferSubmitted = "offer-submitted";
            public const string ViewingConfirmation = "viewing-confirmation";
            public const string BookingConfirmation = "booking-confirmation";
            public const string OrderConfirmation = "order-confirmation";
            public const string ValuationReport = "valuation-report";
            public const string AdvertReadyToPublish = "property-advert-ready-to-publish";
        }

    }
}
