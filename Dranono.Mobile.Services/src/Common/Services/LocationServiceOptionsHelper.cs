/*
 * Builds serialized HTTP options for user-initiated calls to the location search host, derived
 * from the site's base domain.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Common.Services
{
    public static class LocationServiceOptionsHelper
    {
        /// <summary>
        /// Resolved once when the class is first used, so ISiteConfig must already be registered in
        /// the container by then.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = "https://search-location." + siteConfig.BaseDomain,
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
