using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;
using MvvmCross;

namespace Dranono.Mobile.Services.PropertySearch.Services
{
    public static class PBGeocodeServiceOptionsHelper
    {
        /// <summary>
        /// Resolved once, when the class is first used, so the site config must already be
        /// registered in the container by then.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();
        /// <summary>
        /// Builds a new options object on every read; the geocode API sits under a path on the base
        /// domain, not on a subdomain. BaseDomain ends with "/", as the other helpers use it.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}propertysearch-geocode-api",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
