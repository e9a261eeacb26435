using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Tests.Support;
using Xunit;
using Http = System.Net.Http;
using Common = Dranono.Mobile.Services.Common;
using Search = Dranono.Mobile.Services.PropertySearch;
using Mvx = MvvmCross.Mvx;
using ViewModels = Dranono.Mobile.Core.PropertySearch.ViewModels;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// The rules the search rests on: the criteria a user may pick, what the query sends for
    /// them, the location look-up's failures and the count behind the review prompt.
    /// </summary>
    [Collection(InProcess.Name)]
    public class SearchRulesTests
    {
        private readonly StringWriter _output = new StringWriter();

        public SearchRulesTests()
        {
            InProcess.Build(_output);
        }

        [Theory]
        [InlineData(false, 300000, 250000, true)]
        [InlineData(false, 300000, 300000, false)]
        [InlineData(true, 2, 2, true)]
        [InlineData(true, 2, 3, false)]
        public void ARange_NeedsTheMinimumBelowTheMaximum_BedroomsMayBeEqual_ElseTheOldPickStaysWithAToast(bool bedrooms, int max, int min, bool accepted)
        {
            var search = Mvx.IoCProvider.IoCConstruct<ViewModels.PropertySearchViewModel>();
            search.Start();

            if (bedrooms)
            {
                search.HigherSelectedBedrooms = search.HigherBedroomsCollection.Single(b => b.Value == max);
                search.LowerSelectedBedrooms = search.LowerBedroomsCollection.Single(b => b.Value == min);
            }
            else
            {
                search.SelectedMaxPriceStep = search.MaxPriceSteps.Single(p => p.Value == max);
                search.SelectedMinPriceStep = search.MinPriceSteps.Single(p => p.Value == min);
            }

            var picked = bedrooms ? search.LowerSelectedBedrooms : search.SelectedMinPriceStep;
            Assert.Equal(accepted ? min : int.MinValue, picked.Value);
            Assert.Equal(!accepted, _output.ToString().Contains(bedrooms ? "[toast] Invalid bedroom range" : "[toast] Invalid price range"));
        }

        [Fact]
        public void NoMinOrNoMax_SendsNoBound_AndRentingSendsToLet()
        {
            var coordinator = new ViewModels.SearchCoordinator();

            coordinator.UpdateSearchTypeAndPriceRange(Search.Enums.PropertySearchType.ForRent, new Common.Models.IntegerValuePair(int.MinValue, "No min"), new Common.Models.IntegerValuePair(1000, "£1,000"));
            coordinator.UpdateBedroomRange(new Common.Models.IntegerValuePair(2, "2"), null);
            coordinator.UpdatePropertyType(new Common.Models.IntegerValuePair(int.MinValue, "Any"));

            var query = coordinator.QueryModel;
            Assert.Equal((null, 1000, 2, null, null, true), (query.PriceFrom, query.PriceTo, query.BedroomsFrom, query.BedroomsTo, query.Type, query.ToLet));
            Assert.Equal(Search.Enums.PropertySearchSortBy.MostRecent, query.GetSortBy());
        }

        [Fact]
        public async Task ALocationLookUpThatFails_GivesNoSuggestionsAndAToast_AndAPlaceNotFoundAnAlert()
        {
            var wrapper = new Common.Services.LocationServiceWrapper(new FailingLookUp(), Mvx.IoCProvider.Resolve<Common.Utils.Interfaces.IMessageDialog>(),
                Mvx.IoCProvider.Resolve<Common.Services.Interfaces.IEventTrackerService>(), new FailingLookUp());
            var query = new Search.Models.Query.PropertySearchQueryModel { Location = "Nowhere, West Midlands", Latitude = "0", Longitude = "0" };

            var suggestions = await wrapper.Search("nowh");
            await wrapper.GeocodeQueryModel(query);

            Assert.Empty(suggestions);
            Assert.Contains("[toast] Error searching for location: nowh", _output.ToString());
            Assert.Contains("[alert] Error: Could not perform search, try again", _output.ToString());
            Assert.Equal(("0", "0", "Nowhere, West Midlands"), (query.Latitude, query.Longitude, query.Location));
        }

        [Fact]
        public void TheReviewPrompt_IsAskedForOnEvery12thSearch()
        {
            var reviews = new Dranono.Mobile.Core.Review.Views.ReviewData();

            var asked = Enumerable.Range(1, 30).Where(_ =>
            {
                reviews.SearchPerformed();
                return reviews.CompletedSearchesThresholdLapsed();
            });

            Assert.Equal(new[] { 12, 24 }, asked);
        }

        /// <summary>
        /// A server that answers the suggestions with 500 and finds no place.
        /// </summary>
        private class FailingLookUp : Common.Services.Interfaces.ILocationService, Search.Services.IPBGeocodeService
        {
            private static Refit.ApiResponse<T> Answer<T>(System.Net.HttpStatusCode status, T content) =>
                new Refit.ApiResponse<T>(new Http.HttpResponseMessage(status) { RequestMessage = new Http.HttpRequestMessage() }, content, new Refit.RefitSettings());

            public Task<Refit.ApiResponse<System.Collections.Generic.IEnumerable<Common.Models.Response.LocalitySuggestionResponseModel>>> Search(string prompt, int pageSize) =>
                Task.FromResult(Answer<System.Collections.Generic.IEnumerable<Common.Models.Response.LocalitySuggestionResponseModel>>(System.Net.HttpStatusCode.InternalServerError, null));

            public Task<Refit.ApiResponse<Common.Models.Response.LocationSuggestionResponseModel>> GetSuggestions(string options, string prompt, int pageSize = 20) =>
                Task.FromResult(Answer<Common.Models.Response.LocationSuggestionResponseModel>(System.Net.HttpStatusCode.InternalServerError, null));

            public Task<Refit.ApiResponse<Search.Models.Response.PBGeocodeServiceResponseModel>> Geocode(string options, string address) =>
                Task.FromResult(Answer(System.Net.HttpStatusCode.OK, new Search.Models.Response.PBGeocodeServiceResponseModel { Status = "ZERO_RESULTS", Results = new System.Collections.Generic.List<Search.Models.Response.PBGeocodeServiceResponseModel.Result>() }));
        }
    }
}
