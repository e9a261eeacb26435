/*
 * Builds options JSON that sends requests to the site's scheduling service as user-initiated
 * calls.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.BookVal.Services
{
    public static class SchedulingApiOptionsHelper
    {
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();
        
        /// <summary>
        /// Rebuilt on every read; BaseDomain is joined to "scheduling" with no separator, so it
        /// must already end with one.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}scheduling",
            RequestTaskType = HttpRequestTaskType.UserInitialised,
        }.ToJson();
    }
}
