/*
 * Builds JSON options for user-initiated calls to the "marketing-preferences" subdomain of the
 * site's domain. Two variants are offered: the default retry policy, or no retry.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Account.Services
{
    public static class PrivacyConsentServiceOptionsHelper
    {
        private const string SubDomain = "marketing-preferences";

        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// Here the subdomain and BaseDomain are joined with a dot. The account and user helpers
        /// append a path segment with no separator instead.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{SubDomain}.{siteConfig.BaseDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();

        /// <summary>
        /// This matches UserTaskJson plus NoRetry. The order of the initializers does not affect
        /// the result.
        /// </summary>
        public static string UserTaskWithoutRetryJson => new HttpServiceOptions
        {
            RetryPolicy = RetryPolicyType.NoRetry,
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{SubDomain}.{siteConfig.BaseDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
