/*
 * Builds the serialised HTTP options for the price-change API, whose base URL is the site's base
 * domain under its own subdomain, with no path.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Property.Services
{
    public static class PriceChangeServiceOptionsHelper
    {
        /// <summary>
        /// Used as the subdomain placed in front of BaseDomain.
        /// </summary>
        private const string PriceChangeRequestDomain = "advert-pricechange";
        /// <summary>
        /// Resolved once, when the class is first touched, so ISiteConfig must already be
        /// registered with the IoC container by then.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// Each read builds and serialises a new options object from the current BaseDomain.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{PriceChangeRequestDomain}.{siteConfig.BaseDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
