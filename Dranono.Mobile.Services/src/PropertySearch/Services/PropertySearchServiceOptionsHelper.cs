/*
 * Serialises a fresh HttpServiceOptions on each read, with the "search" subdomain of BaseDomain
 * over https as base URL; ISiteConfig is resolved once when the class first initialises, so it
 * must be registered before then.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.PropertySearch.Services
{
    public static class PropertySearchServiceOptionsHelper
    {
        private const string SubDomain = "search";
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{SubDomain}.{siteConfig.BaseDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();
    }
}
