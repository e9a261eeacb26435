/*
 * Turns an incoming URL into an app routing. The handler picks a lookup key from the URL, maps it
 * through the segment table to an app URL, builds the parser for that URL, and packs the parsed
 * data, query parameters and path pieces into an AppUrlDataModel. The key is the first path
 * segment for plain web links, the path plus hashbang fragment for links containing "#!", and the
 * scheme for anything that is not http or https. Each successful result is reported to the event
 * tracker before it is returned, and the remaining public methods classify links by host or read
 * and rewrite single query parameters.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Core.DeepLinking.Parsers;
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Dranono.Mobile.Core.DeepLinking
{
    public class DeepLinkingHandler : IDeepLinkingHandler
    {
        private const string AppViewModelUrl = "appViewModelUrl";
        /// <summary>
        /// Maps the lookup key built in GetAppUrlAndData to an app URL, and keys match ignoring
        /// case. Several keys share one target, and every target must also have a case in GetParser
        /// or the lookup ends in null. Keys containing "#!" are compared with path plus fragment,
        /// so a link like /seller#!manageDiary produces the key "seller#!manageDiary".
        /// </summary>
        private readonly Dictionary<string, string> _supportedDeepLinksSegements = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"listing/", "pba://listingDetails"},
            {"property-for-sale/", "pba://listingDetails"},
            {"detail/", "pba://listingDetails"},
            {"property-to-rent/", "pba://listingDetails" },
            {"book-your-free-valuation/", "pba://bookval/sellOrLet"},
            {"messages/", "pba://messagingchat/loginrequired"},
            {"mailto", "mailto:"},
            {"tel", "tel:"},
            {"close", "https://www.estate-agency-uk.example/close"},
            {"seller#!preActive", "pba://propertyList"},
            {"appointment#!edit", "pba://appointmentDetails"},
            {"seller#!manageDiary", "pba://appointmentList"},
            {"seller#!manageOffers", "pba://offersListTabs"},
            {"seller#!manageViewings", "pba://appointmentList"},
            {"seller#!profile", "pba://buyerDetails"},
            {"seller#!activeProperty", "pba://propertyDetails"},
            {"selleroffers#!sellerNegotiation", "pba://offerNegotiation"},
            {"search", "pba://propertysearch"},
            {"properties/", "pba://properties/"},
            {"properties#!", "pba://properties/"},
            {"properties", "pba://properties/"},
            {"offers/", "pba://makeOffer"},
            {"book-viewing/", "pba://bookViewing"},
            {"bookviewing", "pba://bookViewing"},
            {"properties#!/seller#!manageSearch", "pba://propertyList"},
            {"properties#!/seller%23!manageSearch", "pba://propertyList"},
            {"instruct-products", "pba://instructUs"},
            {"checkout/", "pba://checkout"},
            {"seller-compliance-information/", "pba://sellerComplianceInformation"},
        };

        protected readonly IEventTrackerService _eventTrackerService;

        public DeepLinkingHandler(IEventTrackerService eventTrackerService)
        {
            _eventTrackerService = eventTrackerService;
        }

        /// <summary>
        /// Returns null when the link yields no key, the key is not in the table or no parser
        /// exists. Exceptions thrown by a parser, and the UriFormatException from an invalid or
        /// relative url, reach the caller. isDeepLink decides whether routings flagged for the web
        /// view are redirected to it.
        /// </summary>
        public AppUrlDataModel GetAppUrlAndData(string url, bool isDeepLink = false)
        {
            var link = new Uri(url);
            string path = string.Empty;
            var subPath = string.Empty;
            var queryParams = string.Empty;
            var isHttpSchema = IsHttpSchema(link);
            var hasSpecialChars = LinkHasSpecialChars(link);

            if (isHttpSchema && link.Segments.Length > 1 && !hasSpecialChars)
            {
                path = link.Segments[1];
            }
            else if (isHttpSchema && link.Segments.Length > 0 && hasSpecialChars)
            {
                path = GetUriSegmentWithSpecialChars(link);
            }
            else if (!isHttpSchema)
            {
                // For tel:0123 the key is "tel", which matches the table entry written without a
                // colon.
                path = link.Scheme;
            }
            else
            {
                return null;
            }

            // The second and third path segments, each without its trailing slash, go into the
            // model's Path and SubPath, while hashbang links leave both empty.
            if (isHttpSchema && link.Segments.Length > 2 && !hasSpecialChars)
            {
                subPath = link.Segments[2];
                subPath = subPath.TrimEnd('/');
            }

            if (isHttpSchema && link.Segments.Length > 3 && !hasSpecialChars)
            {
                queryParams = link.Segments[3];
                queryParams = queryParams.TrimEnd('/');
            }

            if (!_supportedDeepLinksSegements.TryGetValue(path, out var viewRouting))
            {
                return null;
            }

            // A routing that has no case in GetParser gives null here, so a new table entry needs
            // a matching case there.
            var parser = GetParser(viewRouting);
            if (parser == null)
            {
                return null;
            }

            var data = parser.ParseDeepLinkData(link);
            // The routing is swapped after parsing, so the parser is still chosen by the table
            // value, while the tracking event and the model carry the web-view routing.
            if (IsWebViewDeepLink(data) && isDeepLink)
            {
                viewRouting = "pba://nativeWebView";
            }

            // The query is cut from AbsoluteUri at the first "?" instead of taken from link.Query.
            // For /seller#!manageDiary?id=5 this still yields id=5, whereas link.Query is empty
            // because that text belongs to the fragment.
            var queryString = GetQueryString(link.AbsoluteUri);
            // Repeated keys come back as one key with comma-joined values, so a=1&a=2 gives a =
            // "1,2" and ToDictionary never sees a duplicate.
            var parametersQuery = HttpUtility.ParseQueryString(queryString);

            // A key missing before "=" comes out of ParseQueryString as null, and such keys are
            // skipped here.
            var parameters = parametersQuery.AllKeys.Where(key => key != null).ToDictionary(key => key, key => parametersQuery[key]);

            var eventProperties = new Dictionary<string, string>()
            {
                {AppViewModelUrl, viewRouting},
            };
            // Tracking happens only when a model is returned, and every null exit above skips it.
            _eventTrackerService.TrackEvent("HandledDeepLink", eventProperties);

            return new AppUrlDataModel
            {
                AppUrl = viewRouting,
                Path = subPath,
                SubPath = queryParams,
                Segments = link.Segments,
                Data = data,
                Parameters = parameters
            };
        }

        /// <summary>
        /// The stored value is cast to bool, so a parser that puts anything else under this key
        /// makes the cast throw, while parsers that set no such key give false.
        /// </summary>
        private bool IsWebViewDeepLink(Dictionary<string, object> data)
        {
            return data.ContainsKey("EnabledDeepLinkWithWebView") && (bool)data["EnabledDeepLinkWithWebView"];
        }

        /// <summary>
        /// Returns everything after the first "?", including any fragment text after it, or an
        /// empty string when there is no "?".
        /// </summary>
        private string GetQueryString(string url)
        {
            var position = url.IndexOf('?');

            if (position >= 0)
            {
                return url.Substring(position + 1);
            }

            return string.Empty;
        }

        /// <summary>
        /// True for http or https links whose host is not one of the exact names listed in
        /// IsWebPbSupportedLinks, and false for any other scheme.
        /// </summary>
        public bool IsWebNonPbLink(string url)
        {
            var link = new Uri(url);
            var isHttpSchema = IsHttpSchema(link);
            var isWebPbSupportedLinks = IsWebPbSupportedLinks(url);
            return isHttpSchema && !isWebPbSupportedLinks;
        }

        public bool IsWebPbSupportedLinks(string url)
        {
            var link = new Uri(url);
            var isHttpSchema = IsHttpSchema(link);
            // Hosts are compared with exact string equality, so only the listed names and their
            // www forms count, and a new environment host must be added here.
            var isWebPbSupportedLinks =
                  link.Host.Equals("qa.estate-test.example")
                  || link.Host.Equals("www.qa.estate-test.example")
                  || link.Host.Equals("estate-agency.example")
                  || link.Host.Equals("www.estate-agency.example")
                  || link.Host.Equals("estate-agency-uk.example")
                  || link.Host.Equals("www.estate-agency-uk.example")
                  || link.Host.Equals("commerce.qa.estate-test.example")
                  || link.Host.Equals("www.commerce.qa.estate-test.example")
                  || link.Host.Equals("commerce.estate-agency.example")
                  || link.Host.Equals("www.commerce.estate-agency.example")
                  || link.Host.Equals("commerce.estate-agency-uk.example")
                  || link.Host.Equals("www.commerce.estate-agency-uk.example");
            return isHttpSchema && isWebPbSupportedLinks;
        }

        public bool IsWebPbPaymentLinks(string url)
        {
            var link = new Uri(url);
            var isHttpSchema = IsHttpSchema(link);
            // Matches any http or https link whose host contains the given text anywhere in it.
            var isWebPbSupportedLinks = link.Host.Contains("paypal");
            return isHttpSchema && isWebPbSupportedLinks;
        }

        bool LinkHasSpecialChars(Uri uri)
        {
            // Checks the string as it was given, because Uri moves "#!" and everything after it
            // into the fragment.
            return uri.OriginalString.Contains("#!");
        }

        public string UpdateQueryOnUrl(string url, string parameter, string value)
        {
            if (String.IsNullOrEmpty(url) || String.IsNullOrEmpty(parameter))
            {
                return url;
            }

            var uri = new Uri(url);

            var urlResult = url;

            var query = HttpUtility.ParseQueryString(uri.Query);

            var currentValue = query.Get(parameter);

            if (!String.IsNullOrEmpty(currentValue))
            {
                urlResult = urlResult.Replace(parameter + "=" + currentValue, parameter + "=" + value);
            }
            else if (!urlResult.Contains(parameter))
            {
                if (urlResult.Contains("?"))
                {
                    urlResult = urlResult + "&" + parameter + "=" + value;
                }
                else
                {
                    urlResult = urlResult + "?" + parameter + "=" + value;
                }
            }

            return urlResult;
        }

        public bool IsParameterSetOnUrl(string url, string parameter, string value)
        {
            if (String.IsNullOrEmpty(url) || String.IsNullOrEmpty(parameter) || String.IsNullOrEmpty(value))
            {
                return false;
            }

            var uri = new Uri(url.Replace("#!", ""));

            var query = HttpUtility.ParseQueryString(uri.Query);

            var currentValue = query.Get(parameter);

            // The comparison is ordinal and case-sensitive, and a missing parameter gives null and
            // therefore false.
            return value.Equals(currentValue);
        }

        private string GetUriSegmentWithSpecialChars(Uri uri)
        {
            var frag = uri.Fragment;
            // Every slash is removed, so /seller gives "seller" and a deeper path such as /a/b
            // gives "ab".
            var path = uri.LocalPath.Replace("/", string.Empty);
            // A query after the hashbang sits inside the fragment, so cutting at "?" turns
            // "#!manageDiary?id=5" into "#!manageDiary", and the key becomes
            // "seller#!manageDiary".
            var queryIndex = frag.IndexOf('?');
            if (queryIndex > 0)
            {
                frag = frag.Remove(queryIndex);
            }

            return path + frag;
        }

        /// <summary>
        /// Builds a fresh parser on each call. EmptyParser routings carry no data, and unknown
        /// routings give null.
        /// </summary>
        private IDeepLinkingParser GetParser(string viewRouting)
        {
            switch (viewRouting)
            {
                case "pba://listingDetails":
                    return new ListingDetailsParser();
                case "pba://bookval/sellOrLet":
                    return new BookValuationParser();
                case "pba://messagingchat/loginrequired":
                    return new MessagesParser();
                case "tel:":
                    return new NativeLinkParser();
                case "mailto:":
                    return new NativeLinkParser();
                case "https://www.estate-agency-uk.example/close":
                    return new NativeLinkParser();
                case "pba://propertyList":
                    return new EmptyParser();
                case "pba://propertyDetails":
                    return new EmptyParser();
                case "pba://appointmentDetails":
                    return new AppointmentDetailsParser();
                case "pba://appointmentList":
                    return new EmptyParser();
                case "pba://makeOffer":
                    return new EmptyParser();
                case "pba://offerNegotiation":
                    return new EmptyParser();
                case "pba://offersListTabs":
                    return new EmptyParser();
                case "pba://buyerDetails":
                    return new EmptyParser();
                case "pba://propertysearch":
                    return new EmptyParser();
                case "pba://properties/":
                    return new EmptyParser();
                case "pba://bookViewing":
                    return new BookViewingParser();
                case "pba://instructUs":
                    return new EmptyParser();
                case "pba://checkout":
                    return new EmptyParser();
                case "pba://sellerComplianceInformation":
                    return new EmptyParser();
                default:
                    return null;
            }
        }

        private bool IsHttpSchema(Uri link)
        {
            // Matches any scheme that contains "http" in any case, so both http and https count.
            return !(link.Scheme.IndexOf("http", StringComparison.InvariantCultureIgnoreCase) == -1);
        }
    }
}
