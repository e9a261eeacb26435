/*
 * Builds the serialised HTTP options for calls to the compliance API, whose base URL is the site's
 * base domain under the "api" subdomain with an "/amlsellers-api" path.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Property.Services
{
    public static class ComplianceSalesServiceOptionsHelper
    {
        /// <summary>
        /// Resolved once, when the class is first touched, so ISiteConfig must already be
        /// registered with the IoC container by then.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();
        private const string SubDomain = "api";

        /// <summary>
        /// Each read builds a fresh options object and serialises it, so a later change to
        /// BaseDomain is picked up.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{SubDomain}.{siteConfig.BaseDomain}/amlsellers-api",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
