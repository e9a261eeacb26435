/*
 * Holds a fixed set of web-to-app redirects built in the constructor: a book-valuation flow and a
 * make-offer flow, each pairing an original app URL with its target and a page title.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;

namespace Dranono.Mobile.Core.WebViews
{
    public class NativeWebViewHelper
    {
        public IList<WebToAppRedirect> Redirects { get; }

        public NativeWebViewHelper()
        {
            // The list must exist before SetupRedirects adds to it. Redirects has no setter, but
            // callers can still change its contents.
            Redirects = new List<WebToAppRedirect>();
            SetupRedirects();
        }

        private void SetupRedirects()
        {
            var bookValRedirect = new WebToAppRedirect
            {
                OriginalLocation = new AppUrlDataModel { AppUrl = "pba://propertysearch"},
                RedirectedLocation = new AppUrlDataModel { AppUrl = "pba://appointmentList"},
                PageTitle = "Tell me more",
                WebFlow = WebViewFlow.BookValuation
            };

            var makeOfferRedirect = new WebToAppRedirect
            {
                OriginalLocation = new AppUrlDataModel { AppUrl = "pba://propertyList"},
                RedirectedLocation = new AppUrlDataModel { AppUrl = "https://www.estate-agency-uk.example/close"},
                PageTitle = "Make an offer",
                WebFlow = WebViewFlow.MakeOffer
            };

            // The order of adding sets the list order, with book valuation first.
            Redirects.Add(bookValRedirect);
            Redirects.Add(makeOfferRedirect);
        }
    }
}
