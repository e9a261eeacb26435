/*
 * Pairs an original app location with its redirect target, plus the page title and web flow the
 * redirect belongs to.
 */
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;

namespace Dranono.Mobile.Core.WebViews
{
    public class WebToAppRedirect
    {
        public AppUrlDataModel OriginalLocation { get; set; }

        public AppUrlDataModel RedirectedLocation { get; set; }

        public string PageTitle { get; set; }

        public WebViewFlow WebFlow { get; set; }
    }
}
