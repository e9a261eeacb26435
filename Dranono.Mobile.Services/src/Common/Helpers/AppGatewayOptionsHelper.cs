/*
 * Builds the serialized request options for user-initiated PbClient calls to the app gateway, with
 * a base URL made by placing the site's BaseDomain directly before the gateway name.
 */
using Dranono.Mobile.Services.Common.Http.Options;
using MvvmCross;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Common.Helpers
{
    public static class AppGatewayOptionsHelper
    {
        private const string AppGatewayDomain = "app-gateway-api";

        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}{AppGatewayDomain}/",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
