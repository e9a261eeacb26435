/*
 * Builds JSON options for user-initiated calls whose base URL is the site's bare domain, with no
 * subdomain or path. Two variants are offered: the default retry policy, or no retry.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Account.Services
{
    public static class MarketingPreferencesOptionsHelper
    {
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// Each read builds a new options object and serializes it, so it uses BaseDomain's value
        /// at that moment.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();

        /// <summary>
        /// This is identical to UserTaskJson except that RetryPolicy is set to NoRetry.
        /// </summary>
        public static string NoRetryUserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised,
            RetryPolicy = RetryPolicyType.NoRetry
        }.ToJson();
    }
}
