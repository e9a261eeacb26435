/*
 * Backs an in-app web view and decides, for each URL the page moves to, whether to leave it to the
 * web view or act natively. HandleNavigation classifies the URL with the deep-linking handler and
 * walks an ordered chain of app-URL checks. Matches that call for native content go to
 * NavigateToAppContent, which may swap the app URL for a NativeWebViewHelper redirect, logs an
 * event, then opens a native screen or a new web view instance. Every HandleNavigation call sets
 * IsInitialised, which holds back some links on the first call.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Constants;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Core.Valuations.ViewModels;
using Dranono.Mobile.Core.WebViews;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using System;
using System.Collections.Generic;
using Dranono.Mobile.Shared.Common.Helpers;
using System.Linq;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class NativeWebViewModel : NativeBaseViewModel
    {
        private readonly ICacheStorageService _cacheStorage;
        private readonly IDeepLinkingHandler _deepLinkingHandler;
        private readonly IUserService _userService;
        private readonly ITaskRunner _taskRunner;
        private readonly NativeWebViewHelper _nativeWebViewHelper;
        private string _url;
        /// <summary>
        /// These flags start false; the parameter dictionaries built below use keys named after
        /// their properties.
        /// </summary>
        private bool _enableNativeLinkRedirection = false;
        private bool _enforceIsWebviewParameter = false;
        private bool _enabledDeepLinkWithWebView = false;
        /// <summary>
        /// Invoked only for the property search app URL on iOS; if it is left null, that case does
        /// nothing.
        /// </summary>
        private Action _navigateToPropertySearchAction;
        /// <summary>
        /// Part of the redirect lookup key, and decides whether book-viewing links stay in the web
        /// view.
        /// </summary>
        private WebViewFlow _webViewFlowType;
        private bool _enableRotation;

        public NativeWebViewModel(
            ICacheStorageService cacheStorage,
            IDeepLinkingHandler deepLinkingHandler,
            IUserService userService,
            ITaskRunner taskRunner)
        {
            _cacheStorage = cacheStorage;
            _deepLinkingHandler = deepLinkingHandler;
            _userService = userService;
            _taskRunner = taskRunner;

            _nativeWebViewHelper = new NativeWebViewHelper();
        }

        /// <summary>
        /// Each cookie property reads cache storage on every access; no value is kept in this view
        /// model.
        /// </summary>
        public string PBCookie => _cacheStorage.Get<string>("User.AuthCookie");

        public string HashPBCookie => _cacheStorage.Get<string>("User.HashPBCookie");

        public DateTime CookieExpiry => _cacheStorage.Get<DateTime>("User.AuthCookieExpiry");

        public string Url
        {
            get { return _url; }
            set { RaiseAndUpdate(ref _url, value); }
        }

        public bool EnableNativeLinkRedirection
        {
            get => _enableNativeLinkRedirection;
            set => RaiseAndUpdate(ref _enableNativeLinkRedirection, value);
        }

        public bool EnforceIsWebviewParameter
        {
            get => _enforceIsWebviewParameter;
            set => RaiseAndUpdate(ref _enforceIsWebviewParameter, value);
        }

        public bool EnabledDeepLinkWithWebView
        {
            get => _enabledDeepLinkWithWebView;
            set => RaiseAndUpdate(ref _enabledDeepLinkWithWebView, value);
        }

        public Action NavigateToPropertySearchAction
        {
            get => _navigateToPropertySearchAction;
            set => RaiseAndUpdate(ref _navigateToPropertySearchAction, value);
        }

        public WebViewFlow WebViewFlowType
        {
            get => _webViewFlowType;
            set => RaiseAndUpdate(ref _webViewFlowType, value);
        }

        public bool EnableRotation
        {
            get => _enableRotation;
            set => RaiseAndUpdate(ref _enableRotation, value);
        }

        #region Methods
        /// <summary>
        /// Returns true when the URL was acted on here (dialer, mail, close, native screen) and
        /// false when nothing native was done, including after any exception. Checks run top to
        /// bottom and the first match wins, so the specific false-returning app URLs must stay
        /// above the catch-all that navigates any non-empty app URL; moving one below it would send
        /// that URL to native navigation.
        /// </summary>
        public bool HandleNavigation(string url, string pageTitle = null)
        {
            try
            {
                // The null/empty test must come first, because UrlDoesContain calls IndexOf on
                // url. Matching is case-insensitive, so "ABOUT:BLANK" also returns false.
                if (string.IsNullOrEmpty(url) || UrlDoesContain(url, "about:blank"))
                {
                    return false;
                }

                // Non-ELDALIA web links stay in the web view unless they are payment links, and
                // payment links also stay in the web view further down.
                var isWebNonPbLink = _deepLinkingHandler.IsWebNonPbLink(url);
                var isWebPbPaymentLink = _deepLinkingHandler.IsWebPbPaymentLinks(url);
                if (isWebNonPbLink && !isWebPbPaymentLink)
                {
                    return false;
                }

                var appUrlData = _deepLinkingHandler.GetAppUrlAndData(url, false);

                if (isWebPbPaymentLink)
                {
                    return false;
                }

                if (appUrlData != null && appUrlData.AppUrl.Equals("tel:"))
                {
                    // The parsed value is cast with as, so a non-string gives null; the dial is
                    // then skipped but true is still returned. The mail branch below behaves the
                    // same way.
                    var telNumber = appUrlData.Data["ParsedValue"] as string;
                    CallNumber(telNumber);
                    return true;
                }

                if (appUrlData != null && appUrlData.AppUrl.Equals("mailto:"))
                {
                    var email = appUrlData.Data["ParsedValue"] as string;
                    OpenMailClient(email);
                    return true;
                }

                // Closing here means this URL never goes through redirect lookup or event
                // tracking.
                if (appUrlData != null && appUrlData.AppUrl.Equals("https://www.estate-agency-uk.example/close"))
                {
                    CloseViewCommand.Execute();
                    return true;
                }

                if (appUrlData != null && appUrlData.AppUrl.Equals("pba://sellerComplianceInformation"))
                {
                    return false;
                }

                if (appUrlData != null && appUrlData.AppUrl.Equals("pba://properties/"))
                {
                    // The tell-me-more page keeps loading in the web view; home-page startup data
                    // is refreshed on the task runner without being awaited.
                    if (appUrlData.Path.Equals("tell-me-more"))
                    {
                        _taskRunner.Run(async () => {
                            await ViewModelHelpers.SetHomePageStartupData(_userService.UserModel);
                        });

                        var data = new Dictionary<string, string>() { { "WebUrl", url } };
                        _eventTrackerService.TrackEvent("BookVal_Tap_TellMeMoreWebView", data);
                        return false;
                    }

                    // Slashes are stripped from each segment before comparison, so
                    // "valuation-report/" matches. Valuation reports open natively even on the
                    // first call, unlike the checks below.
                    if(appUrlData.Segments.Select(x => x.Replace("/", "")).Contains("valuation-report"))
                    {
                        NavigateToAppContent(url, appUrlData, pageTitle);
                        return true;
                    }

                    // IsInitialised is set in finally on every call, so the first URL this
                    // instance handles stays in the web view. Example: the first call with a plain
                    // properties URL returns false, and the same URL on the second call reaches
                    // NavigateToAppContent.
                    if(IsInitialised)
                    {
                        if (appUrlData.Segments.Select(x => x.Replace("/", "")).Contains("property-advert-ready-to-publish"))
                        {
                            NavigateToAppContent(url, appUrlData, pageTitle);
                            return true;
                        }
                    }

                    if (IsInitialised)
                    {
                        NavigateToAppContent(url, appUrlData, pageTitle);
                        return true;
                    }

                    return false;
                }

                // Every makeOffer URL stays in the web view; only the offer-submitted sub-path is
                // tracked.
                if (appUrlData != null && appUrlData.AppUrl.Equals("pba://makeOffer"))
                {
                    //This is the url we got from web for navigating back to the app from the webview with a query string of parameters to indicate we've submitted an offer
                    if(appUrlData.SubPath.Equals("offer-submitted"))
                    {
                        _eventTrackerService.TrackEvent("Finished_MakeOffer_WebView", null);
                    }

                    return false;
                }

                if (appUrlData != null && appUrlData.AppUrl.Equals("pba://offerNegotiation"))
                {
                    return false;
                }

                // In the MakeOffer flow this test fails, so the book-viewing URL falls through to
                // the catch-all and opens natively.
                if (appUrlData != null && (WebViewFlowType != WebViewFlow.MakeOffer) && appUrlData.AppUrl.Equals("pba://bookViewing")) //Book viewing handled natively
                {
                    return false;
                }

                if (appUrlData != null && appUrlData.AppUrl.Equals("pba://instructUs"))
                {
                    return false;
                }

                if (appUrlData != null && appUrlData.AppUrl.Equals("pba://checkout"))
                {
                    // Only the order-confirmation path goes native; other checkout pages stay in
                    // the web view.
                    if (appUrlData.Path.Equals("order-confirmation"))
                    {
                        NavigateToAppContent(url, appUrlData, pageTitle);
                        return true;
                    }

                    return false;
                }

                if(appUrlData != null && appUrlData.AppUrl.Equals("pba://propertyDetails"))
                {
                    //Deeplinking to native static property
                    NavigateToAppContent(url, appUrlData, pageTitle);
                    return true;
                }

                
                // Catch-all: any app URL not matched above is navigated natively.
                if(appUrlData != null && !string.IsNullOrEmpty(appUrlData.AppUrl))
                {
                    NavigateToAppContent(url, appUrlData, pageTitle);
                    return true;
                }

                // On iOS the website book-valuation page loads in the web view without being
                // tracked as unexpected.
                if (_deviceService.IsiOS() && url.Equals(_urlProvider.WebsiteBookValuation))
                {
                    return false;
                }

                // Reached only when no app URL was resolved; the URL is logged and left to the web
                // view.
                TrackUnexpectedUrl(url);

                return false;
            }
            catch (Exception exc)
            {
                // Any exception, including int.Parse failures in the navigation helpers, is
                // reported and leaves the URL to the web view.
                exc.HandleUnexpectedError("Unable to navigate to content");
                return false;
            }
            finally
            {
                // Runs after every return and every exception, so IsInitialised is true from the
                // second call on.
                IsInitialised = true;
            }
        }

        /// <summary>
        /// Rewrites appUrl.AppUrl in place when a redirect matches, so the caller's AppUrlDataModel
        /// changes too. Each branch returns; anything unmatched goes to the navigation service by
        /// app URL, with appUrl.Data.
        /// </summary>
        private void NavigateToAppContent(string webUrl, AppUrlDataModel appUrl, string pageTitle)
        {
            if (string.IsNullOrEmpty(appUrl.AppUrl)) return;
            
            // A redirect applies only when web flow, original app URL and page title all match;
            // with no match the app URL is used unchanged. If several entries match, the earliest
            // one wins.
            var nativeRedirect = _nativeWebViewHelper.Redirects.FirstOrDefault(x => x.WebFlow == WebViewFlowType 
                                                                                && x.OriginalLocation.AppUrl.Equals(appUrl.AppUrl)
                                                                                && x.PageTitle.Equals(pageTitle));
            if (nativeRedirect != null)
            {
                appUrl.AppUrl = nativeRedirect.RedirectedLocation.AppUrl; //redirect to native app content
            }

            // The event records the app URL after redirection.
            var data = new Dictionary<string, string>() { { "WebUrl", webUrl }, { "AppUrl", appUrl.AppUrl } };
            _eventTrackerService.TrackEvent("NavigatedWebViewToAppContent", data);

            // Off iOS, property search skips this branch and reaches the generic navigation at the
            // end.
            if (appUrl.AppUrl.Equals("pba://propertysearch") && _deviceService.IsiOS())
            {
                NavigateToPropertySearch();
                return;
            }

            if (appUrl.AppUrl.Equals("pba://bookval/sellOrLet"))
            {
                // Opens a second web view instance on the website book-valuation page, with native
                // link redirection on and the webview parameter enforced.
                var parameters = new Dictionary<string, object>
                {
                    { "Url", _urlProvider.WebsiteBookValuation},
                    { "EnableNativeLinkRedirection", true},
                    { "EnforceIsWebviewParameter", true},
                    { "PageTitle", "Book valuation"},
                    { "WebViewFlowType", WebViewFlow.BookValuation},
                };

                _eventTrackerService.TrackEvent("Val_Home_BookValuationWebView");
                _navigationService.Navigate<NativeWebViewModel>(parameters);
                return;
            }

            //This is setup as a deeplink that we get via external sources like SMS or email
            if (appUrl.AppUrl.Equals("pba://checkout") && appUrl.Path.Equals("order-confirmation"))
            {
                // Unlike book valuation, this keeps the original web URL, turns native link
                // redirection off and clears the navigation stack.
                var parameters = new Dictionary<string, object>
                {
                    { "Url", webUrl},
                    { "EnableNativeLinkRedirection", false},
                    { "EnforceIsWebviewParameter", true},
                    { "PageTitle", "Order confirmation"},
                    { "WebViewFlowType", WebViewFlow.PreActiveProperties }
                };

                _eventTrackerService.TrackEvent("YourProperty_OrderConfirmation");
                _navigationService.NavigateWithClearStack<NativeWebViewModel>(parameters);
                return;
            }

            if (appUrl.AppUrl.Equals("pba://offersListTabs"))
            {
                var parameters = new Dictionary<string, object>()
                {
                    { nameof(ViewModelConstants.SelectedTabIndex), 1 }
                };

                _navigationService.NavigateWithClearStack<OffersListTabsViewModel>(parameters);
                return;
            }

            if (appUrl.AppUrl.Equals("pba://properties/"))
            {
                HandlePropertiesNavigation(appUrl, webUrl);
                return;
            }

            if (appUrl.AppUrl.Equals("pba://appointmentList"))
            {
                _navigationService.NavigateWithClearStack<AppointmentsListViewModel>(null);
                return;
            }

            if (appUrl.AppUrl.Equals("pba://propertyDetails"))
            {
                HandlePropertyDetailsNavigation(appUrl);
                return;
            }

            // Only a redirect can lead here, because HandleNavigation handles the close URL itself
            // before calling this method.
            if (appUrl.AppUrl.Equals("https://www.estate-agency-uk.example/close"))
            {
                CloseViewCommand.Execute();
                return;
            }

            _navigationService.Navigate(appUrl.AppUrl, appUrl.Data);
        }

        private void HandlePropertiesNavigation(AppUrlDataModel appUrl, string webUrl)
        {
            // int.Parse throws on a null or non-numeric SubPath or last segment; the exception
            // rises to HandleNavigation's catch, which returns false. Example: for
            // .../valuation-report/456, the last segment "456" becomes ValuationId 456.
            if (appUrl.Segments.Select(x => x.Replace("/", "")).Contains("valuation-report"))
            {
                // Example deep linking url: /dashboard/offer-accepted/properties/{propertyId}/valuation-report/{valuationId}
                var parameters = new Dictionary<string, object>
                        {
                            { "PropertyId", int.Parse(appUrl.SubPath) },
                            { "ValuationId", int.Parse(appUrl.Segments.LastOrDefault()) }
                        };
                _navigationService.Navigate<ValuationReportViewModel>(parameters);
                return;
            }

            if (appUrl.Segments.Select(x => x.Replace("/", "")).Contains("property-advert-ready-to-publish"))
            {
                var parameters = new Dictionary<string, object>
                {
                    { "Url", webUrl },
                    { "EnableNativeLinkRedirection", true},
                    { "EnforceIsWebviewParameter", true},
                    { "PageTitle", "Property"},
                    { "WebViewFlowType", WebViewFlow.PreActiveProperties }
                };

                _eventTrackerService.TrackEvent("PropertyList_AdvertReadyToPublished");
                _navigationService.NavigateWithClearStack<NativeWebViewModel>(parameters);
                return;
            }

            // Any other properties URL replaces the stack with the property list.
            _navigationService.NavigateWithClearStack<PropertyListViewModel>(null);
        }

        /// <summary>
        /// Without a propertyId parameter nothing happens, yet HandleNavigation still returns true
        /// for the URL.
        /// </summary>
        private void HandlePropertyDetailsNavigation(AppUrlDataModel appUrl)
        {
            if (appUrl.Parameters.ContainsKey("propertyId"))
            {
                var parameters = new Dictionary<string, object>()
                    {
                        { "PropertyId", int.Parse(appUrl.Parameters["propertyId"]) }
                    };

                _navigationService.NavigateWithClearStack<MyPropertyViewModel>(parameters);
            }
        }

        private void NavigateToPropertySearch()
        {
            NavigateToPropertySearchAction?.Invoke();
        }

        /// <summary>
        /// Empty numbers are ignored and dialer failures are reported, not thrown, so
        /// HandleNavigation still returns true.
        /// </summary>
        private void CallNumber(string number)
        {
            if (string.IsNullOrEmpty(number)) return;
            try
            {
                _deviceService.OpenPhoneDialer(number);
            }
            catch (Exception exc)
            {
                exc.HandleUnexpectedError("Unable to open phone dialer");
            }
        }

        private void OpenMailClient(string email)
        {
            if (string.IsNullOrEmpty(email)) return;
            try
            {
                _deviceService.SendEmail(email);
            }
            catch (Exception exc)
            {
                exc.HandleUnexpectedError("Unable to send email");
            }
        }

        private void TrackUnexpectedUrl(string url)
        {
            var data = new Dictionary<string, string>() { { "WebUrl", url } };
            _eventTrackerService.TrackEvent("UnexpectedPbWebViewUrl", data);
        }

        /// <summary>
        /// Uses a case-insensitive invariant-culture match, where -1 from IndexOf means no match;
        /// it throws if url is null.
        /// </summary>
        private bool UrlDoesContain(string url, string matchText)
        {
            return (url.IndexOf(matchText, StringComparison.InvariantCultureIgnoreCase) != -1);
        }        
        #endregion
    }
}
