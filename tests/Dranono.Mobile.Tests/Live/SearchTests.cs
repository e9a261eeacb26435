using System;
using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode, search and property details: location search, results, a listing's details,
    /// saved properties and the buyer's home page, against the listings of the stand-in's data file.
    /// </summary>
    public class SearchTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public SearchTests(BackendServer backend)
        {
            _backend = backend;
        }

        /// <summary>
        /// From the first screen: the Search tab, the location search with the typed text, the
        /// n-th suggestion picked.
        /// </summary>
        private static string[] PickPlace(string typed, int suggestion = 1) => new[]
        {
            "run ShowPropertySearchCommand", "run LocationLookupCommand", $"run SearchCommand {typed}", $"run ItemSelectedCommand Suggestions[{suggestion}]",
        };

        private static string[] Screens(string output) => output.Split("\n== ").Skip(1).ToArray();

        [Fact]
        public void LocationSearch_GivesTheMatchingPlaces_AndPickingOneSetsTheSearchLocation()
        {
            using var app = new App(_backend.Url);

            var screens = Screens(app.Run(PickPlace("birm")));

            Assert.Contains("Suggestions (2):\n    [1] Id=place-birmingham, Location=Birmingham, West Midlands\n    [2] Id=place-edgbaston, Location=Edgbaston, Birmingham", screens[^2]);
            Assert.StartsWith("PropertySearchViewModel ==", screens[^1]);
            Assert.Contains("EnteredLocation: Birmingham, West Midlands", screens[^1]);
            Assert.Contains("EnableSearch: True", screens[^1]);
        }

        [Fact]
        public void Search_GivesTheListingsWithinTheRadiusAndPrice_LoadsTheNextPage_AndSorts()
        {
            using var app = new App(_backend.Url);

            var screens = Screens(app.Run(PickPlace("birm").Concat(new[]
            {
                "set SelectedRadiusIndex 6", "run SearchCommand", "scroll", "back",
                "set SelectedMinPriceStep MinPriceSteps[24]", "run SearchCommand", "run SortResultsCommand", "Lowest Price",
            }).ToArray()));

            // 24 unsold homes for sale within 30 miles: 20 a page, then the rest.
            Assert.Contains("ResultsCountMessage: 24 Properties", screens[^6]);
            Assert.Contains("Properties (20):", screens[^6]);
            Assert.Contains("Properties (24):", screens[^5]);
            // From £250,000: seven homes, most recent first, then the lowest price first.
            Assert.Contains("ResultsCountMessage: 7 Properties", screens[^2]);
            Assert.Contains("[1] Id=6101,", screens[^2]);
            Assert.Contains("SortSettingMessage: Lowest Price", screens[^1]);
            Assert.Contains("[1] Id=5001, Title=3 bedroom terraced house", screens[^1]);
            Assert.Contains("[2] Id=6109, Title=3 bedroom terraced house", screens[^1]);
        }

        [Fact]
        public void Search_WithNoMatch_ShowsTheEmptyItem_AndWithFiltersTheAlternatives()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(PickPlace("dudley").Concat(new[]
            {
                "set SalesChannel ForRent", "run SearchCommand", "back",
                "set SalesChannel ForSale", "set LowerSelectedBedrooms LowerBedroomsCollection[12]", "run SearchCommand",
                "run SortResultsCommand", "Lowest Price",
            }).ToArray());
            var screens = Screens(output.Split("$ run SortResultsCommand")[0]);

            // Nothing to rent near Dudley and no filter chosen: the empty item asks for a wider search.
            Assert.Contains("Properties (1):\n    [1] EmptyStateDescription=Please amend your filters", screens[^5]);
            // Ten bedrooms match nothing; the search again without filters lists what is near.
            Assert.Contains("EmptyStateDescription: Take a look at the properties we’ve found within your search area below.", screens[^1]);
            Assert.Contains("DidReSearchHappen: True", screens[^1]);
            Assert.Contains("Id=6121, Title=3 bedroom semi-detached house", screens[^1]);
            // A sort then lists each of them once, still below that message.
            var sorted = App.After(output, "Lowest Price");
            Assert.Equal(1, sorted.Split("Id=6121,").Length - 1);
            Assert.Contains("EmptyStateDescription: Take a look at the properties", sorted);
        }

        [Fact]
        public void Search_ShowsTheSurveyItem_AndAfterEvery12thSearchTheReviewPrompt()
        {
            using var app = new App(_backend.Url);
            app.Settings["DRANONO_RemoteConfig_EnableSearchSurvey"] = "true";

            var searches = Enumerable.Range(0, 11).SelectMany(_ => new[] { "run SearchCommand", "back" });
            var output = app.Run(PickPlace("dudley").Concat(searches).Concat(new[]
            {
                "run SearchCommand", "run CancelReviewCommand", "run Properties[2].TakeSurveyCommand",
            }).ToArray());
            var screens = Screens(output);

            Assert.Single(screens, s => s.StartsWith("ReviewPopupViewModel ==", StringComparison.Ordinal));
            Assert.StartsWith("ReviewPopupViewModel ==", screens[^3]);
            Assert.Contains("ReviewType: AfterCompletedSearches", screens[^3]);
            Assert.Contains("Properties (5):", screens[^2]);
            Assert.StartsWith("NativeWebViewModel ==", screens[^1]);
            Assert.Contains("PageTitle: Customer search survey", screens[^1]);
        }

        [Fact]
        public void Details_LoggedOut_ShowTheListing_Gallery_FloorPlan_StreetView_Epc_AndBookingAsksToLogIn()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(PickPlace("edgb").Concat(new[]
            {
                "run SearchCommand", "run PropertyDetailCommand Properties[5]", "show SelectedProperty.FormattedMarketingPrice",
                "show PropertyDetailAttributes.Attributes[1]", "run ShowFullscreenGalleryCommand", "back", "run ShowFloorPlanCommand", "back",
                "run ShowStreetViewCommand", "back", "run ViewEpcCommand", "run BookViewingCommand",
            }).ToArray());
            var screens = Screens(output);

            Assert.Contains("SelectedProperty: Id=6101, ListingId=L6101, UserId=2101, LoggedInUserId=0, Address=14 Sample Grove, Birmingham, B17 9AB", output);
            Assert.Contains("Description=A bright semi-detached family home on a quiet grove", output);
            Assert.Contains("SelectedProperty.FormattedMarketingPrice: £265,000", output);
            Assert.Contains("Attributes[1]: Title=Ground floor, Description=Porch, through lounge with bay window, fitted kitchen.", output);
            Assert.Contains("ShowEpc: True\n  EpcTitle: Home report", output);
            Assert.Contains(screens, s => s.StartsWith("FullscreenGalleryViewModel ==", StringComparison.Ordinal) && s.Contains("Images (3):"));
            Assert.Contains("FloorPlanUrl: https://assets.homesales.example/listings/6101/floorplan.png", output);
            Assert.Contains("Url: https://www.google.com/maps/embed/v1/streetview?key=&location=52.4621,-1.9562&heading=120&pitch=0&fov=35", output);
            Assert.Contains("[opens] PDF " + app.DataFolder, output);
            Assert.StartsWith("LoginViewModel ==", screens[^1]);
            Assert.Contains("NextNavigationUrl: pba://nativeWebView", screens[^1]);
        }

        [Fact]
        public void SaveAndNoteInterest_AreKept_SavedPropertiesListsThem_AndRemovingOneTakesItOff()
        {
            using var app = new App(_backend.Url);

            var screens = Screens(app.Run(LoginTests.Login("bea.buyer@example.com", "Buyer-Pass-1").Concat(PickPlace("edgb")).Concat(new[]
            {
                "run SearchCommand", "run PropertyDetailCommand Properties[5]", "run TrackPropertyCommand", "run BookViewingCommand", "back",
                "run MakeOfferCommand", "back", "back", "run PropertyDetailCommand Properties[6]", "run NoteInterestCommand",
                "menu", "run ShowMyTrackedPropertiesCommand", "run Items[1].ToggleSavePropertyCommand", "run RefreshCommand",
            }).ToArray()));

            Assert.Contains("IsPropertyTracked: True", screens[^12]);
            Assert.Contains("Url: https://www.homesales.example/book-viewing/date-and-time/6101?webview=true", screens[^11]);
            Assert.Contains("Url: https://www.homesales.example/offers/sales/make-offer/6101?webview=true", screens[^9]);
            Assert.Contains("NoteInterestText: Withdraw interest", screens[^5]);
            Assert.Contains("Items (2):\n    [1] Cursor=2, NotificationOfInterest=True", screens[^3]);
            Assert.Contains("Property={Id=6109,", screens[^3]);
            Assert.Contains("Property={Id=6101,", screens[^3]);
            Assert.Contains("Items (1):\n    [1] Cursor=1, Bedrooms=3, IsSaved=True", screens[^1]);
            Assert.Contains("Property={Id=6101,", screens[^1]);
        }

        [Fact]
        public void BuyersHome_ListsPropertiesNearTheFix_ThenPropertiesForYouAfterASearch_AndOpensOne()
        {
            using var app = new App(_backend.Url);
            app.Settings["DRANONO_Location"] = "52.4862,-1.8904";

            var screens = Screens(app.Run(new[] { "run NavigateToPropertyDetailsCommand NearestPropertiesItems[1]", "back" }
                .Concat(PickPlace("wolv")).Concat(new[]
                {
                    "run SearchCommand", "run ShowHomeCommand", "run NavigateToPropertyDetailsCommand PropertiesForYouItems[2]",
                }).ToArray()));

            Assert.StartsWith("BuyersHomeViewModel ==", screens[0]);
            Assert.Contains("NearestPropertiesItems (5):\n    [1] FormattedDistance=0.2 miles, PropertyItem={Id=6111,", screens[0]);
            Assert.Contains("PropertyId: 6111", screens[1]);
            Assert.Contains("ShowPropertiesForYou: True", screens[^2]);
            Assert.Contains("PropertiesForYouItems (4):", screens[^2]);
            Assert.Contains("[2] FormattedDistance=0.5 miles, PropertyItem={Id=6107,", screens[^2]);
            Assert.Contains("SelectedProperty: Id=6107, ListingId=L6107", screens[^1]);
        }
    }
}
