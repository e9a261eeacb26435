/*
 * Produces web-view data for the valuation booking flow. The page URL comes from the IUrlProvider
 * resolved through the MvvmCross container, not from the incoming link, which is only checked for
 * null. The returned flags, including EnabledDeepLinkWithWebView, make the handler route a deep
 * link into its native web view.
 */
using MvvmCross;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using Dranono.Mobile.Core.WebViews;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Core.DeepLinking.Parsers
{
    public class BookValuationParser : IDeepLinkingParser
    {
        public string ParseFailureMessage => "Failed to parse Book New Valuation Data";

        public Dictionary<string, object> ParseDeepLinkData(Uri uri)
        {
            if (uri == null)
            {
                throw new UrlParseException(ParseFailureMessage);
            }

            // Both services are resolved on every call, so they must be registered before any link
            // is parsed.
            var urlProvider = Mvx.IoCProvider.Resolve<IUrlProvider>();
            var environmentConfigProvider = Mvx.IoCProvider.Resolve<IEnvironmentConfigProvider>();

            string url = urlProvider.WebsiteBookValuation;
            // In QA the URL has the configured "username:password@" text removed, and in other
            // environments it is used exactly as provided.
            if (environmentConfigProvider.Config.Environment == Services.PbEnvironment.QA)
            {
                url = UpdateUrlForBasicAuth(environmentConfigProvider, url);
            }

            return new Dictionary<string, object>
            {
                { "Url", url },
                { "EnableNativeLinkRedirection",  true},
                { "EnforceIsWebviewParameter", true },
                { "PageTitle", "Book valuation" },
                { "WebViewFlowType", WebViewFlow.BookValuation },
                { "EnabledDeepLinkWithWebView", true },
            };
        }

        private string UpdateUrlForBasicAuth(IEnvironmentConfigProvider environmentConfigProvider, string url)
        {
            var basicAuth = environmentConfigProvider.Config.UKUsername + ":" + environmentConfigProvider.Config.UKPassword + "@";
            url = url.Replace(basicAuth, "");
            return url;
        }
    }
}
