/*
 * Builds the JSON-serialized HTTP options for user-initiated calls to the users API, based on the
 * configured site domain.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Account.Services
{
    public static class UserServiceOptionsHelper
    {
        private const string UsersDomain = "users-api";

        /// <summary>
        /// The config is resolved when the class is first used, so ISiteConfig must already be
        /// registered by then.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// "users-api" is appended straight after BaseDomain, so the separator must come from
        /// BaseDomain.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}{UsersDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
