using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: a seller's own properties against the back-end stand-in: the list and the
    /// several-property home, a live property's dashboard, the performance report and advert
    /// performance, the asking price, and the property that is not live with its valuation report.
    /// </summary>
    public class PropertiesTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public PropertiesTests(BackendServer backend)
        {
            _backend = backend;
        }

        private static string[] AsPat(params string[] lines) =>
            LoginTests.Login("pat.portfolio@example.com", "Portfolio-Pass-1").Concat(lines).ToArray();

        private static string[] AsSam(params string[] lines) =>
            LoginTests.Login("sam.seller@example.com", "Seller-Pass-1").Concat(lines).ToArray();

        private string Run(string[] lines)
        {
            using var app = new App(_backend.Url);
            return app.Run(lines);
        }

        [Fact]
        public void SeveralProperties_HomeIsTheReport_AndTheListGroupsEachProperty()
        {
            var output = Run(AsPat("menu", "run ShowMyPropertiesCommand"));

            Shows(output, "> PerformanceReportViewModel", "AllowPropertySelection: True");
            Shows(App.LastScreen(output),
                "Address=30 Sample Crescent, Birmingham, B15 2TT, ShowGroupTitle=True, GroupTitle=For Sale - Live",
                "Address=41 Placeholder Road, Wolverhampton, WV3 9QQ, ShowGroupTitle=True, GroupTitle=For Sale - Sold (subject to contract)",
                "Address=8 Trial Close, Solihull, B91 1QT, ShowGroupTitle=True, GroupTitle=For Sale - Not Live");
        }

        [Fact]
        public void LivePropertysDashboard_ShowsPriceAddressQualifierAndExpert_AndOpensItsAdvert()
        {
            var output = Run(AsSam("menu", "run ShowMyPropertiesCommand", "run ItemSelectedCommand Items[1]", "run ShowAdvertCommand"));

            Shows(output.Substring(output.LastIndexOf("== MyPropertyViewModel ==")),
                "MarketPrice: £250,000", "PropertyAddress: 12 Example Road, Birmingham, B1 1AA", "PriceQualifier: Guide Price",
                "DaysListed: Days listed: 21", "OtherPartyName: Jo Expert", "ShowLpeCard: True", "ShowChangePrice: True");
            Assert.StartsWith("== PropertyDetailsViewModel ==", App.LastScreen(output));
            Assert.Contains("PropertyId: 5001", App.LastScreen(output));
        }

        [Fact]
        public void Report_AdvertPerformancePagesToTheEarlierWeek_AndThePickerChangesTheProperty()
        {
            var output = Run(AsPat(
                "run NavigateToAdvertPerformanceCommand", "show GraphData.SearchesLine[7]",
                "run MoveDateBackwardsCommand", "show GraphData.SearchesLine[7]", "run MoveDateBackwardsCommand",
                "back", "run SelectPropertyCommand", "run SelectPropertyCommand Items[2]"));

            // Yesterday's searches, then those of the same weekday a week before.
            var lastDays = output.Split('\n').Where(l => l.StartsWith("  GraphData.SearchesLine[7]:")).Select(l => l.Trim().Split(", ").Last());
            Assert.Equal(new[] { "Value=68", "Value=42" }, lastDays);
            Shows(output.Replace("\r", ""), "TotalSearches: 7340", "EarlierDataAvailable: False\n  LaterDataAvailable: True",
                "(MoveDateBackwardsCommand can't run now)", "[2] PropertyId=5004, Address=41 Placeholder Road, Wolverhampton, WV3 9QQ");
            Assert.DoesNotContain("PropertyId=5003", output);
            Shows(App.LastScreen(output), "FullAddress: 41 Placeholder Road , Wolverhampton, WV3 9QQ", "DaysOnTheMarket=133");
        }

        [Fact]
        public void SoldProperty_DashboardHasNoPriceChange_AndItsReportHasNoPicker()
        {
            var output = Run(AsPat("menu", "run ShowMyPropertiesCommand", "run ItemSelectedCommand Items[2]", "run ViewPerformanceReportCommand"));

            Shows(output, "StatusPill: Text=SSTC", "PriceQualifier: Offers in excess of", "ShowChangePrice: False");
            Shows(App.LastScreen(output), "FullAddress: 41 Placeholder Road , Wolverhampton, WV3 9QQ", "PageTitle: Performance report",
                "AllowPropertySelection: False", "IsHomepage: False");
        }

        [Fact]
        public void ChangePrice_RefusesEmptyAndWarnsOutsideTheRange_ThenANewPriceIsKept()
        {
            var output = Run(AsPat(
                "menu", "run ShowMyPropertiesCommand", "run ItemSelectedCommand Items[1]", "run ChangePriceCommand",
                "set NewPrice \"\"", "run UpdatePriceCommand", "set NewPrice 400000",
                "set NewPrice 320000", "run UpdatePriceCommand", "back", "run RefreshCommand"));

            Shows(output.Replace("\r", ""), "(UpdatePriceCommand can't run now)", "NewPrice: 400000\n  RentFrequency: \n  DisplayWarning: True",
                "[toast] Price updated successfully", "MarketPrice: £320,000");
            // The list read again from the server shows the new price.
            Assert.StartsWith("== PropertyListViewModel ==", App.LastScreen(output));
            Assert.Contains("MarketPriceFormatted=£320,000", App.LastScreen(output));
        }

        [Fact]
        public void NotLiveProperty_ShowsItsValuationStep_ReportAndNextSteps_AndInstructOpensTheWebView()
        {
            var output = Run(AsPat(
                "menu", "run ShowMyPropertiesCommand", "run ItemSelectedCommand Items[3]", "run ViewValuationReportCommand",
                "run NavigateToWhatsNextCommand", "back", "run InstructUsNowCommand"));

            Shows(output, "LastActionCompleted=ValuationBooked", "FrameTitle: Instruct Dranono", "LocalExpertText: Lee has completed your valuation.",
                "ShowInstructPbCard: True", "PriceRange=£270,000 - £290,000", "SimilarSoldPropertiesText: January 2024 for £279,000",
                "Section1Title: Instruct to sell");
            Assert.StartsWith("== NativeWebViewModel ==", App.LastScreen(output));
            Assert.Contains("Url: https://www.homesales.example/instruct-products?propertyId=5003&", App.LastScreen(output));
        }
    }
}
