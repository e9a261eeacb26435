/*
 * Opens offer pages by building a parameter dictionary and handing it to
 * Navigate<NativeWebViewModel> on the injected navigation service. Every public method sets the
 * same five keys: two web-view flags set to true, a flow type, the url from the url provider and a
 * page title. The three negotiation methods and the tenant make-offer method first check the
 * configured environment and, on Stage, pass the url through UpdateUrlForBasicAuth; the sales
 * make-offer and manage-offer urls are never altered. The environment config is read anew on each
 * call rather than cached here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.WebViews;
using Dranono.Mobile.Services;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    /// <summary>
    /// Opens offer pages in the native web view, with a title and flow type per page.
    /// </summary>
    public class OffersNavigationService : IOffersNavigationService
    {
        /// <summary>
        /// Every method awaits Navigate&lt;NativeWebViewModel&gt; on this service; no other
        /// navigation member is used.
        /// </summary>
        private readonly INavigationService _navigationService;
        private readonly IUrlProvider _urlProvider;
        /// <summary>
        /// Read both for the environment check and for the username and password whose pair is
        /// stripped from Stage urls.
        /// </summary>
        private readonly IEnvironmentConfigProvider _environmentConfigProvider;

        public OffersNavigationService(INavigationService navigationService,
            IUrlProvider urlProvider,
            IEnvironmentConfigProvider environmentConfigProvider)
        {
            _navigationService = navigationService;
            _urlProvider = urlProvider;
            _environmentConfigProvider = environmentConfigProvider;
        }

        /// <summary>
        /// The flow type is cast explicitly so the boxed value stays a WebViewFlow when read back
        /// from the object dictionary.
        /// </summary>
        public async Task NavigateToMakeOffer(int propertyId)
        {
            var data = new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"WebViewFlowType", (WebViewFlow) WebViewFlow.MakeOffer},
                {"Url", _urlProvider.WebsiteMakeOffer(propertyId, "sales", "make-offer")},
                {"PageTitle", "Your offer"}
            };

            // The returned task completes when the navigation service's task does, so callers
            // awaiting this also observe its failures.
            await _navigationService.Navigate<NativeWebViewModel>(data);
        }

        /// <summary>
        /// Shares the MakeOffer flow type and title with NavigateToMakeOffer; only the url differs,
        /// and it skips the Stage rewrite.
        /// </summary>
        public async Task NavigateToManageOffer(int offerId)
        {
            var data = new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"WebViewFlowType", (WebViewFlow) WebViewFlow.MakeOffer},
                {"Url", _urlProvider.WebsiteManageOffer(offerId, "sales")},
                {"PageTitle", "Your offer"}
            };

            await _navigationService.Navigate<NativeWebViewModel>(data);
        }

        public async Task NavigateToOfferNegotiation(int offerId)
        {
            // Taken as built by the url provider; it becomes the Url entry only after the optional
            // Stage rewrite below.
            string navigationUrl = _urlProvider.WebsiteOfferNegotiation(offerId);
            // Only on the Stage environment are basic-auth credentials removed from the url.
            if (_environmentConfigProvider.Config.Environment == PbEnvironment.Stage)
            {
                navigationUrl = UpdateUrlForBasicAuth(navigationUrl);
            }

            var data = new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"WebViewFlowType", (WebViewFlow) WebViewFlow.OfferNegotiation},
                {"Url", navigationUrl},
                {"PageTitle", "Your offer"}
            };

            await _navigationService.Navigate<NativeWebViewModel>(data);
        }

        public async Task NavigateToTenantOfferNegotiation(int offerId)
        {
            string navigationUrl = _urlProvider.WebsiteTenantOfferNegotiation(offerId);
            if (_environmentConfigProvider.Config.Environment == PbEnvironment.Stage)
            {
                navigationUrl = UpdateUrlForBasicAuth(navigationUrl);
            }

            // Same keys and values as NavigateToOfferNegotiation; only the url source differs.
            var data = new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"WebViewFlowType", (WebViewFlow) WebViewFlow.OfferNegotiation},
                {"Url", navigationUrl},
                {"PageTitle", "Your offer"}
            };

            await _navigationService.Navigate<NativeWebViewModel>(data);
        }

        public async Task NavigateToLandlordOfferNegotiation(int offerId)
        {
            string navigationUrl = _urlProvider.WebsiteLandlordOfferNegotiation(offerId);
            if (_environmentConfigProvider.Config.Environment == PbEnvironment.Stage)
            {
                navigationUrl = UpdateUrlForBasicAuth(navigationUrl);
            }

            // The landlord page is titled "Review offer" where the others use "Your offer".
            var data = new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"WebViewFlowType", (WebViewFlow) WebViewFlow.OfferNegotiation},
                {"Url", navigationUrl},
                {"PageTitle", "Review offer"}
            };

            await _navigationService.Navigate<NativeWebViewModel>(data);
        }

        /// <summary>
        /// Unlike NavigateToMakeOffer, the tenant url is built from the property id with no extra
        /// string arguments, and it is subject to the Stage rewrite.
        /// </summary>
        public async Task NavigateToTenantMakeOffer(int propertyId)
        {
            string navigationUrl = _urlProvider.WebsiteTenantMakeOffer(propertyId);
            if (_environmentConfigProvider.Config.Environment == PbEnvironment.Stage)
            {
                navigationUrl = UpdateUrlForBasicAuth(navigationUrl);
            }

            var data = new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"WebViewFlowType", (WebViewFlow) WebViewFlow.MakeOffer},
                {"Url", navigationUrl},
                {"PageTitle", "Your offer"}
            };

            await _navigationService.Navigate<NativeWebViewModel>(data);
        }


        /// <summary>
        /// Removes every "username:password@" occurrence built from the config; a url without it is
        /// returned unchanged.
        /// </summary>
        private string UpdateUrlForBasicAuth(string url)
        {
            // For username "user" and password "pw" the search string is "user:pw@", so
            // "user:pw@host/offer" becomes "host/offer".
            var basicAuth = _environmentConfigProvider.Config.UKUsername + ":" +
                            _environmentConfigProvider.Config.UKPassword + "@";
            // String.Replace matches ordinally and case-sensitively, so credentials that differ in
            // case from the config are left in the url.
            url = url.Replace(basicAuth, "");
            return url;
        }
    }
}
