using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Refit;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Infrastructure;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Core
{
    /// <summary>
    /// The start's checks of the app configuration (CoreInitializer) and the screen AppStart shows
    /// for each outcome, with the configuration answered in process.
    /// </summary>
    [Collection(InProcess.Name)]
    public class CoreInitializerTests
    {
        private sealed class Configuration : IAppConfigurationService
        {
            private readonly string _json;

            public Configuration(string json) => _json = json;

            public Task<ApiResponse<AppConfigurationResponseModel>> FetchConfiguration(string options) => throw new NotSupportedException();

            public Task<ApiResponse<string>> GetConfigurationAsJsonAsync(string options)
                => Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, _json, new RefitSettings()));
        }

        private sealed class Offline : IConnectivityService
        {
            public bool IsInternetConnected() => false;
            public IEnumerable<string> GetConnectionTypes() => Enumerable.Empty<string>();
            public void SubscribeConnectivityChanged(Action action) { }
            public void UnsubscribeConnectivityChanged() { }
        }

        private readonly ConsolePresenter _presenter;

        public CoreInitializerTests()
        {
            _presenter = InProcess.Build();
            AppGlobals.IsInitialised = false;
        }

        private static string AppVersion => Mvx.IoCProvider.Resolve<IVersionService>().GetVersionString();

        private static Task<InitializeEndReason> Initialize(string json)
        {
            Mvx.IoCProvider.RegisterSingleton<IAppConfigurationService>(new Configuration(json));
            return new CoreInitializer().InitializeCore(null);
        }

        [Fact]
        public async Task Start_WhenTheAppIsBlocked_ShowsTheBlockedScreen()
        {
            Mvx.IoCProvider.RegisterSingleton<IAppConfigurationService>(new Configuration("{\"IsMobileAppBlocked\": true, \"MinimumVersion\": \"99.0\"}"));

            await AppStart.PerformCoreInit(Mvx.IoCProvider.Resolve<IMvxLog>(), Mvx.IoCProvider.Resolve<IMvxNavigationService>(), Mvx.IoCProvider.Resolve<IEventTrackerService>());

            Assert.IsType<AppBlockedViewModel>(Assert.Single(_presenter.Stack));
        }

        [Fact]
        public async Task Start_BelowTheRecommendedVersion_HaltsWithContinueAndUpdate()
        {
            Mvx.IoCProvider.RegisterSingleton<IAppConfigurationService>(new Configuration($"{{\"MinimumVersion\": \"{AppVersion}\", \"RecommendedVersion\": \"99.0\"}}"));

            await AppStart.PerformCoreInit(Mvx.IoCProvider.Resolve<IMvxLog>(), Mvx.IoCProvider.Resolve<IMvxNavigationService>(), Mvx.IoCProvider.Resolve<IEventTrackerService>());

            var halted = Assert.IsType<InitializationHaltedViewModel>(Assert.Single(_presenter.Stack));
            Assert.Equal(InitializeEndReason.AppBelowRecommendedVersion, halted.EndReason);
            Assert.False(halted.HideContinueButton);
            Assert.False(halted.HideUpdateButton);
        }

        [Theory]
        [InlineData("{}")]
        [InlineData("{\"MinimumVersion\": \"soon\", \"RecommendedVersion\": \"\"}")]
        [InlineData("{\"MinimumVersion\": \"{app}\", \"RecommendedVersion\": \"{app}\"}")]
        public async Task VersionsAbsentUnreadableOrEqual_SetNoFloor(string json)
        {
            Assert.Equal(InitializeEndReason.Success, await Initialize(json.Replace("{app}", AppVersion)));
            Assert.True(AppGlobals.IsInitialised);
        }

        [Theory]
        [InlineData(" ", InitializeEndReason.AppConfigFetchError)]
        [InlineData("{\"MinimumVersion\": ", InitializeEndReason.AppConfigLoadError)]
        public async Task AnEmptyOrUnparsableConfiguration_StopsTheStart(string json, InitializeEndReason expected)
        {
            Assert.Equal(expected, await Initialize(json));
            Assert.False(AppGlobals.IsInitialised);
        }

        [Fact]
        public async Task Offline_ThrowsBeforeFetching()
        {
            Mvx.IoCProvider.RegisterSingleton<IConnectivityService>(new Offline());

            await Assert.ThrowsAsync<OfflineException>(() => Initialize(null));
        }
    }
}
