/*
 * Builds the JSON-serialized HTTP options for user-initiated calls to the account API. The base
 * URL is formed from the site configuration's domain.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Account.Services
{
    public static class AccountServiceOptionsHelper
    {
        private const string AccountDomain = "account-api";

        /// <summary>
        /// This is resolved once, when the class is first used, so ISiteConfig must already be
        /// registered in the MvvmCross container by then.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// BaseDomain and the "account-api" segment are joined with nothing between them, so any
        /// separator must already end BaseDomain.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}{AccountDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
