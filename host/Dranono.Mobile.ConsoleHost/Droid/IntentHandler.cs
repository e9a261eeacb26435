// Stand-in for Droid IntentHandlerActivity and MainView's deep-link handling: a link handed to the
// app (the host's command-line argument at start, the console's "intent" command while it runs)
// goes through MainView.ParseAndroidDeepLink and, while the app runs, CheckForDeepLinkRedirection.
using System;
using System.Threading.Tasks;
using MvvmCross;
using NLog;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Droid
{
    public static class IntentHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// MainView.OnNewIntent: the link is parsed and followed at once.
        /// </summary>
        public static Task OnNewIntent(string link)
        {
            ParseAndroidDeepLink(link, false);
            return CheckForDeepLinkRedirection();
        }

        /// <summary>
        /// MainView.ParseAndroidDeepLink: a start-up link is only stored, for the home page to
        /// follow; a link while the app runs is parsed here.
        /// </summary>
        public static void ParseAndroidDeepLink(string link, bool isStartupLink)
        {
            try
            {
                var uri = new Uri(link);
                // Android's Uri.getPath: none for an opaque link such as tel: or mailto:.
                if (!link.StartsWith(uri.Scheme + "://", StringComparison.OrdinalIgnoreCase))
                    return;

                // A start-up link keeps only its text; one while the app runs is parsed now.
                var deepLinkingHandler = isStartupLink ? null : IoC.Container.TryGet<IDeepLinkingHandler>();
                if (!isStartupLink && deepLinkingHandler is null)
                    return;
                var redirectionService = IoC.Container.Get<IRedirectionService>();
                redirectionService.AppUrlAndData = isStartupLink ? new AppUrlDataModel { OriginalUrl = link } : deepLinkingHandler.GetAppUrlAndData(link, true);
                redirectionService.IsStartupLink = isStartupLink;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                IoC.Container.TryGet<IEventTrackerService>()?.TrackException(ex, EventAreaTypes.DeepLinking, nameof(ParseAndroidDeepLink));
                IoC.Container.Get<IMessageDialog>().ShowToast("Unable to load URL link");
            }
        }

        private static async Task CheckForDeepLinkRedirection()
        {
            var redirectionService = Mvx.IoCProvider.Resolve<IRedirectionService>();
            try
            {
                if (redirectionService.AppUrlAndData != null && AppGlobals.IsInitialised)
                {
                    var url = redirectionService.AppUrlAndData.AppUrl;
                    var urlData = redirectionService.AppUrlAndData.Data;
                    redirectionService.Clear();
                    await IoC.Container.Get<INavigationService>().Navigate(url, urlData);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                IoC.Container.Get<IEventTrackerService>().TrackException(ex, EventAreaTypes.DeepLinking, nameof(CheckForDeepLinkRedirection));
                IoC.Container.Get<IMessageDialog>().ShowToast("Unable to load URL link");
            }
        }
    }
}
