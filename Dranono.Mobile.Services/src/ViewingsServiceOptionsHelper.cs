/*
 * Produces JSON options text that points requests at the api subdomain of the site's base domain,
 * marked as user-initialised PbClient calls.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services
{
    public static class ViewingsServiceOptionsHelper
    {
        /// <summary>
        /// Resolved once on first use of the class, so ISiteConfig must be registered beforehand.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        public static string UserTaskJson
            => new HttpServiceOptions()
            {
                ClientType = HttpClientType.PbClient,
                BaseUrl = $"https://api.{siteConfig.BaseDomain}",
                RequestTaskType = HttpRequestTaskType.UserInitialised,
            }.ToJson();
    }
}
