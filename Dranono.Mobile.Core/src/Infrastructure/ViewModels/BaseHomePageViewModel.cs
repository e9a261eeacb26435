/*
 * A base for home-page view models. On each appearance it forwards the event to the header when
 * the header is shown, then uses the task runner to check for a deep link that the app was started
 * with. The link's data lives in the shared redirection service. When the link resolves to an app
 * URL, it is navigated to and then cleared so it fires once. Afterwards the home page is marked as
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
    public abstract class BaseHomePageViewModel : NativeBaseViewModel
    {
        private readonly IRedirectionService _redirectionService;
        private readonly ITaskRunner _taskRunner;

        public IHomeHeaderViewModel HeaderViewModel { get; private set; }

        public bool ShowHeaderView { get; set; } = true;

        protected BaseHomePageViewModel(IRedirectionService redirectionService, IHomeHeaderViewModel headerViewModel, ITaskRunner taskRunner)
        {
            _redirectionService = redirectionService;
            _taskRunner = taskRunner;

            HeaderViewModel = headerViewModel;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (ShowHeaderView)
            {
                HeaderViewModel.ViewAppeared();
            }

            // Handing the redirect check to the task runner lets ViewAppeared return without
            // waiting for deep-link navigation.
            _taskRunner.Run(async () =>
            {
                await CheckForRedirects();
            });
        }

        private async Task CheckForRedirects()
        {
            // The Android branch only schedules work on the main thread, so the loaded flag and
            // timestamp below are set before that navigation finishes. On iOS they are set after
            // it. On other platforms no deep link is followed, but the page is still marked
            // loaded.
            if (_deviceService.IsAndroid() && _redirectionService.IsStartupLink)
            {
                CheckAndNavigateToDeepLink();
            }
            else if (_deviceService.IsiOS() && _redirectionService.IsStartupLink)
            {
                await CheckAndNavigateToDeepLinkAsync();
            }
            _redirectionService.IsHomePageLoaded = true;
            _eventTrackerService.HomePageLoadedAt = DateTime.Now;
        }

        /// <summary>
        /// Needs a stored original URL, which it re-parses into AppUrlAndData. A link that yields
        /// no app URL is discarded, and the startup flag is cleared so it is not tried again.
        /// </summary>
        private async Task NativeToDeepLink()
        {
            if (string.IsNullOrEmpty(_redirectionService.AppUrlAndData?.OriginalUrl))
            {
                return;
            }

            ParseDeepLink(_redirectionService.AppUrlAndData.OriginalUrl);

            if (string.IsNullOrEmpty(_redirectionService.AppUrlAndData?.AppUrl))
            {
                _redirectionService.IsStartupLink = false;
                _redirectionService.Clear();
                return;
            }

            var navigatingEventDetails = new Dictionary<string, string>
            {
                {"AppUrl", _redirectionService.AppUrlAndData.AppUrl}
            };

            _eventTrackerService.TrackEvent("NavigatingFromDeepLinkToAppUrl", navigatingEventDetails);
            await _navigationService.Navigate(_redirectionService.AppUrlAndData.AppUrl, _redirectionService.AppUrlAndData?.Data);
            // Clearing after navigation keeps a later appearance of the home page from following
            // the same link twice.
            _redirectionService.IsStartupLink = false;
            _redirectionService.Clear();
        }

        private async Task CheckAndNavigateToDeepLinkAsync()
        {
            if (_redirectionService.IsStartupLink)
            {
                await NativeToDeepLink();
            }
        }

        private void CheckAndNavigateToDeepLink() 
        {
            _taskRunner.BeginInvokeOnMainThread(async () =>
            {
                // The flag is checked again inside the callback because it may have changed
                // between scheduling and running on the main thread.
                if (_redirectionService.IsStartupLink)
                {
                    await NativeToDeepLink();
                }
            });
        }

        /// <summary>
        /// An empty URL or an unregistered handler returns without touching AppUrlAndData. Any
        /// exception is tracked and written to debug output instead of being rethrown, so callers
        /// continue with whatever data was already stored.
        /// </summary>
        public void ParseDeepLink(string url)
        {
            try
            {
                if(string.IsNullOrEmpty(url))
                    return;

                var deepLinkingHandler = IoC.Container.TryGet<IDeepLinkingHandler>();
                if (deepLinkingHandler == null)
                    return;

                var appUrlAndData = deepLinkingHandler.GetAppUrlAndData(url, true);
                _redirectionService.AppUrlAndData = appUrlAndData;
            }
            catch (Exception ex)
            {
                IoC.Container.TryGet<IEventTrackerService>()?.TrackException(ex, EventAreaTypes.DeepLinking, "ParseAndroidDeepLink");
                Debug.WriteLine($"ParseAndroidDeepLink : {ex}");
            }
        }
    }
}
