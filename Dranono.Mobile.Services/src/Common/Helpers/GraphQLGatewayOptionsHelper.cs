/*
 * Builds serialised HTTP options for user-initiated calls to the site's GraphQL endpoint.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Common.Helpers
{
    public static class GraphQLGatewayOptionsHelper
    {
        /// <summary>
        /// Resolved once from the MvvmCross container when the class is first used, so ISiteConfig
        /// must be registered before then.
        /// </summary>
        private static readonly ISiteConfig siteConfig =  Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// Builds a fresh options object and serialises it on every read; BaseDomain is joined to
        /// graphql with no separator in between.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = "https://" + siteConfig.BaseDomain + "graphql",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
