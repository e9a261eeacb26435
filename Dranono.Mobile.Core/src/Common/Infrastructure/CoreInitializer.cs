using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Common.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.SiteConfig.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Infrastructure;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    /// <summary>
    /// What start-up does before the first screen: fetch the app configuration, load it into the
    /// site config, and check that this version of the app may run.
    /// </summary>
    public class CoreInitializer
    {
        /// <summary>
        /// Throws OfflineException without a connection. The checks run in order: fetch, load,
        /// blocked, minimum version, recommended version; the first that fails is the reason.
        /// </summary>
        public async Task<InitializeEndReason> InitializeCore(object hint)
        {
            if (!ServiceGlobals.IsInternetConnected())
                throw new OfflineException("You are offline. Please connect to the internet and try again.");

            var configurationService = IoC.Container.Get<IAppConfigurationService>();
            var response = await configurationService.GetConfigurationAsJsonAsync(AppConfigurationServiceOptionsHelper.BackgroundTaskJson);
            if (!response.IsSuccessStatusCode || string.IsNullOrWhiteSpace(response.Content))
                return InitializeEndReason.AppConfigFetchError;

            // In the QA environment the site settings are read from this configuration; elsewhere
            // they come from remote config.
            var isQAConfig = IoC.Container.Get<IEnvironmentConfigProvider>().Config.Environment == PbEnvironment.QA;
            if (!IoC.Container.Get<ISiteConfigUpdater>().UpdateConfig(response.Content, isQAConfig))
                return InitializeEndReason.AppConfigLoadError;

            var configuration = JsonConvert.DeserializeObject<AppConfigurationResponseModel>(response.Content);
            if (configuration.IsMobileAppBlocked)
                return InitializeEndReason.AppBlocked;

            var appVersion = Version.Parse(IoC.Container.Get<IVersionService>().GetVersionString());
            if (IsBelow(appVersion, configuration.MinimumVersion))
                return InitializeEndReason.AppBelowMinimumVersion;
            if (IsBelow(appVersion, configuration.RecommendedVersion))
                return InitializeEndReason.AppBelowRecommendedVersion;

            AppGlobals.IsInitialised = true;
            return InitializeEndReason.Success;
        }

        /// <summary>
        /// A missing or unreadable version sets no floor.
        /// </summary>
        private static bool IsBelow(Version appVersion, string version)
            => Version.TryParse(version, out var floor) && appVersion < floor;
    }
}
