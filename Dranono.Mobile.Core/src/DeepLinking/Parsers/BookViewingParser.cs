/*
 * Builds web-view data for booking a viewing from the propertyId query parameter, resolving its
 * URL and environment services through the MvvmCross container. Unlike the valuation parser, it
 * reads the incoming link and sets no WebViewFlowType.
 */
using MvvmCross;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using Dranono.Mobile.Core.WebViews;
using System;
using System.Collections.Generic;
using System.Web;

namespace Dranono.Mobile.Core.DeepLinking.Parsers
{
    public class BookViewingParser : IDeepLinkingParser
    {
        public string ParseFailureMessage => "Unable to obtain book viewing information";

        public Dictionary<string, object> ParseDeepLinkData(Uri uri)
        {
            if (uri == null)
            {
                throw new UrlParseException(ParseFailureMessage);
            }

            var query = HttpUtility.ParseQueryString(uri.Query);
            var propertyId = query.Get("propertyId");
            var environmentConfigProvider = Mvx.IoCProvider.Resolve<IEnvironmentConfigProvider>();
            var urlProvider = Mvx.IoCProvider.Resolve<IUrlProvider>();
            // A propertyId that parses as an integer, such as ?propertyId=123, asks the provider
            // for the booking URL of 123. A missing or non-numeric value falls back to the
            // incoming link's full URL.
            var url = Int32.TryParse(propertyId, out var propertyIdValue) ? urlProvider.BookViewing(propertyIdValue) : uri.AbsoluteUri;
            // In QA the "username:password@" text built from the configuration is stripped from
            // whichever URL was chosen above.
            if (environmentConfigProvider.Config.Environment == Services.PbEnvironment.QA)
            {
                url = UpdateUrlForBasicAuth(environmentConfigProvider, url);
            }

            return new Dictionary<string, object>
            {
                { "EnableNativeLinkRedirection", true },
                { "EnforceIsWebviewParameter", true },
                { "PageTitle", "Book a viewing" },
                { "Url", url },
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
