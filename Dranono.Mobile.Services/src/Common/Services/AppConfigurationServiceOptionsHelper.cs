using Dranono.Mobile.Services.Common.Http.Options;

namespace Dranono.Mobile.Services.Common.Services
{
    /// <summary>
    /// Options for fetching the app configuration. It comes before the site settings exist, so its
    /// address is fixed here rather than built from the site's domain.
    /// </summary>
    public static class AppConfigurationServiceOptionsHelper
    {
        private const string ConfigurationBaseUrl = "https://app-config.homesales.example";

        public static string BackgroundTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.ExternalClient,
            BaseUrl = ConfigurationBaseUrl,
            RequestTaskType = HttpRequestTaskType.Background
        }.ToJson();
    }
}
