using System;
using System.Linq;
using System.Text.RegularExpressions;
using MvvmCross;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// The in-app web view (NativeWebViewModel): the page and session cookie it opens with, and
    /// the links followed inside it that the app maps back to its own screens.
    /// </summary>
    public class WebViewTests : IClassFixture<BackendServer>
    {
        private const string Site = "https://www.estate-agency-uk.example/";
        private static readonly string[] Seller = LoginTests.Login("sam.seller@example.com", "Seller-Pass-1");
        private static readonly string[] PrivacyPolicy = { "menu", "run ShowAboutCommand", "run NavigateToPrivacyPolicyCommand" };

        private readonly BackendServer _backend;

        public WebViewTests(BackendServer backend)
        {
            _backend = backend;
        }

        /// <summary>
        /// Each link is followed from the privacy policy page opened afresh from About.
        /// </summary>
        private static string[] Follow(string link) => PrivacyPolicy.Append("follow " + link).ToArray();

        [Fact]
        public void LinksFollowedInThePage_ReachTheirScreens()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Seller.Concat(PrivacyPolicy).Concat(new[] { "follow tel:01214960000", "follow mailto:help@homesales.example", "follow " + Site + "close" })
                .Concat(Follow(Site + "properties/dashboard/5001/valuation-report/77"))
                .Concat(Follow(Site + "seller#!manageDiary"))
                .Concat(Follow(Site + "seller#!manageOffers"))
                .Concat(Follow(Site + "seller#!preActive"))
                .Concat(Follow(Site + "seller#!activeProperty?propertyId=5001")).ToArray());

            Assert.Matches(@"\[web view\] cookie \.PB=[0-9A-F]+\.\d+\.[0-9A-F]+ for www\.homesales\.example", output);
            Assert.Contains("[web view] loads https://www.homesales.example/terms/privacy-policy?viewer=app", output);
            Assert.Contains("[opens] dialler 01214960000", output);
            Assert.Contains("[opens] mail to help@homesales.example", output);
            var shown = Regex.Matches(output, @"\$ follow .*\n(?:(?!== ).*\n)*== (\w+) ==").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "NativeWebViewModel", "NativeWebViewModel", "AboutViewModel", "ValuationReportViewModel", "AppointmentsUpcomingViewModel", "OffersMadeViewModel", "PropertyListViewModel", "MyPropertyViewModel" }, shown);
        }

        /// <summary>
        /// Links the app leaves to the web view: another site's, a payment page, a blank page and
        /// a page of its own site that no screen stands for.
        /// </summary>
        [Collection(InProcess.Name)]
        public class Rules
        {
            [Theory]
            [InlineData("https://www.other-site.example/page")]
            [InlineData("https://www.paypal.example/checkout")]
            [InlineData("about:blank")]
            [InlineData(Site + "help/selling")]
            public void ALinkNoScreenStandsFor_StaysInTheWebView(string link)
            {
                InProcess.Build();
                var webView = Mvx.IoCProvider.IoCConstruct<NativeWebViewModel>();

                Assert.False(webView.HandleNavigation(link));
            }
        }
    }
}
