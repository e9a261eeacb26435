/*
 * Produces JSON options text that sends availability requests to the availability subdomain of the
 * site's base domain, marked as user-initialised PbClient calls.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Viewings.Services
{
    public static class ViewingAvailabilityServiceOptionsHelper
    {
        /// <summary>
        /// Resolved once when the class is first used, so ISiteConfig must already be registered,
        /// or the static initialiser fails.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();
        private const string AvailabilityDomain = "availability";
        
        public static string UserTaskJson
            => new HttpServiceOptions()
            {
                ClientType = HttpClientType.PbClient,
                BaseUrl = $"https://{AvailabilityDomain}.{siteConfig.BaseDomain}",
                RequestTaskType = HttpRequestTaskType.UserInitialised,
            }.ToJson();
    }
}
