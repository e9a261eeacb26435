/*
 * Supplies serialized HTTP options for user-initiated requests to the property API, whose address
 * appends a fixed suffix directly to the site's base domain.
 */
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;
using MvvmCross;

namespace Dranono.Mobile.Services.Offers.Services
{
    public static class PropertyServiceOptionsHelper
    {
        private const string PropertyDomain = "property-api";
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// Fresh options are built and serialized each time this is read.
        /// </summary>
        public static string UserTaskJson =>
            new HttpServiceOptions
            {
                ClientType = HttpClientType.PbClient,
                BaseUrl = $"https://{siteConfig.BaseDomain}{PropertyDomain}",
                RequestTaskType = HttpRequestTaskType.UserInitialised
            }.ToJson();
    }
}
