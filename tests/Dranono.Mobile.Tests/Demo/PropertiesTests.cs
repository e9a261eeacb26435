using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode: the seller's own properties (list, dashboard, performance report, advert
    /// performance) and a property's details with tracking and noting interest.
    /// </summary>
    public class PropertiesTests : IClassFixture<BackendServer>
    {
        private static readonly string[] LiveDashboard =
        {
            "menu", "run ShowMyPropertiesCommand", "run ItemSelectedCommand Items[1]",
        };

        private static readonly string[] AdvertPerformance =
            LiveDashboard.Concat(new[] { "run ViewPerformanceReportCommand", "run NavigateToAdvertPerformanceCommand" }).ToArray();

        private static readonly string[] Details = LiveDashboard.Append("run ShowAdvertCommand").ToArray();

        private readonly BackendServer _backend;

        public PropertiesTests(BackendServer backend)
        {
            _backend = backend;
        }

        private string RunDemo(string[] start, params string[] lines)
        {
            using var app = new App(_backend.Url);
            return app.RunDemo(start.Concat(lines).ToArray());
        }

        [Fact]
        public void MyProperties_LiveProperty_OpensItsDashboardReportAndAdvertPerformance()
        {
            var output = RunDemo(AdvertPerformance);

            Shows(output, "Items (2):", "PropertyAddress: 98 Silvermere Road, Birmingham, B26 3XA", "OtherPartyName: Elle Expert",
                "== PerformanceReportViewModel ==", "FullAddress: 98 Silvermere Road, Birmingham, B26 3XA");
            var screen = App.LastScreen(output);
            Assert.StartsWith("== AdvertPerformanceViewModel ==", screen);
            Shows(screen, "PropertyId: 8", "TotalSearches: 8930", "TotalViewings: 6");
        }

        [Fact]
        public void MyProperties_NotLivePropertyAndPriceChange_AreNotOpenedInDemoMode()
        {
            var output = RunDemo(new[] { "menu", "run ShowMyPropertiesCommand", "run ItemSelectedCommand Items[2]" },
                "run ItemSelectedCommand Items[1]", "run ChangePriceCommand");

            Assert.Contains("[alert] Error: This functionality is not supported in demo mode.", output);
            Assert.DoesNotContain("> NativeWebViewModel", output);
            Assert.DoesNotContain("> ChangePriceViewModel", output);
            Assert.StartsWith("== MyPropertyViewModel ==", App.LastScreen(output));
        }

        [Fact]
        public void AdvertPerformance_MovesBackWeekByWeekToTheEarliestDataOnly()
        {
            var back = Enumerable.Repeat("run MoveDateBackwardsCommand", 6);
            var output = RunDemo(AdvertPerformance,
                new[] { "run MoveDateForwardsCommand" }.Concat(back).Append("run MoveDateBackwardsCommand").ToArray());

            Shows(output, "(MoveDateForwardsCommand can't run now)", "(MoveDateBackwardsCommand can't run now)");
            Shows(App.LastScreen(output), "EarlierDataAvailable: False", "LaterDataAvailable: True");
        }

        [Fact]
        public void PropertyDetails_FromTheDashboardsAdvert_ShowsTheListing()
        {
            var screen = App.LastScreen(RunDemo(Details));

            Assert.StartsWith("== PropertyDetailsViewModel ==", screen);
            Shows(screen, "PageTitle: 98 Silvermere Road, Birmingham, B26 3XA", "Title=3 bedroom detached house",
                "PropertyDetailsPageCountText: 1 of 1", "IsPropertyTracked: False", "EnableTrackProperty: True");
        }

        [Fact]
        public void TrackProperty_SavesThenUnsavesTheListing()
        {
            var output = RunDemo(Details, "run TrackPropertyCommand", "run TrackPropertyCommand");

            Shows(output, "[snackbar] This property has been added to your saved properties", "IsPropertyTracked: True",
                "[snackbar] This property has been removed from your saved properties");
            Assert.Contains("IsPropertyTracked: False", App.LastScreen(output));
        }

        [Fact]
        public void NoteInterest_SavesTheListingAndLocksSaving_WithdrawingUndoesBoth()
        {
            var noted = App.LastScreen(RunDemo(Details, "run NoteInterestCommand"));
            var withdrawn = App.LastScreen(RunDemo(Details, "run NoteInterestCommand", "run NoteInterestCommand"));

            Shows(noted, "UserNotedInterest: True", "NoteInterestText: Withdraw interest", "IsPropertyTracked: True",
                "EnableTrackProperty: False");
            Shows(withdrawn, "UserNotedInterest: False", "NoteInterestText: Note interest", "IsPropertyTracked: False",
                "EnableTrackProperty: True");
        }

        [Fact]
        public void PropertyDetails_BookViewingAndMakeOffer_AreNotSupportedInDemoMode()
        {
            var output = RunDemo(Details, "run BookViewingCommand", "run MakeOfferCommand");

            var alert = "[alert] This functionality is not supported in demo mode. [OK]";
            Assert.Equal(2, output.Split('\n').Count(line => line.Trim() == alert));
            Assert.StartsWith("== PropertyDetailsViewModel ==", App.LastScreen(output));
        }
    }
}
