/*
 * Supplies serialized HTTP options for user-initiated requests to the lettings host, whose address
 * joins a fixed subdomain to the site's base domain with a dot.
 */
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;
using MvvmCross;

namespace Dranono.Mobile.Services.Offers.Services
{
    public static class LettingsServiceOptionsHelper
    {
        private const string OffersLettingsDomain = "offers-lettings";
        /// <summary>
        /// Resolved once, on first use of the class, so ISiteConfig must be registered before then.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        public static string UserTaskJson =>
            new HttpServiceOptions
            {
                ClientType = HttpClientType.PbClient,
                BaseUrl = $"https://{OffersLettingsDomain}.{siteConfig.BaseDomain}",
                RequestTaskType = HttpRequestTaskType.UserInitialised
            }.ToJson();
    }
}
