/*
 * Runs a property search from the query model on the shared search coordinator and exposes the
 * results as one bindable list. Initialize and every sort go through PerformSearchOrSort, which
 * geocodes the location, saves the criteria and refreshes the home page. It then calls
 * PerformingSearch, and that in turn calls SearchResultsWithSurveyItem to build the list. An empty
 * first search that has filters set starts one background search with default filters, which feeds
 * back through PerformingSearch. LoadMoreAsync pages forward by bumping PageNumber on the same
 * query model, so search, sort, fallback and paging all change one shared object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.PropertySearch.ViewModels.Interfaces;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using Dranono.Mobile.Services.PropertySearch.Models.Lookup;
using Dranono.Mobile.Services.PropertySearch.Models.Query;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Dranono.Mobile.Services.PropertySearch.Services;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Services.PropertySearch.Models.Interfaces;
using Refit;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public class PropertySearchResultsViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// PerformingSearch resets the query to page 1 with this size for each new search or sort.
        /// LoadMoreAsync leaves the size as it is and only moves the page number.
        /// </summary>
        private const int PropertySearchPageSize = 20;

        private readonly ISearchCoordinator _searchCoordinator;
        private readonly IPropertySearchService _propertySearchService;
        private readonly ILocationServiceWrapper _locationServiceWrapper;
        private readonly ITaskRunner _taskRunner;

        /// <summary>
        /// Holds the current load-more task. While it is still running, or if it did not complete
        /// successfully, LoadMoreAsync hands back this same task instead of starting a second
        /// fetch.
        /// </summary>
        private MvxNotifyTask _executingTask;


        /// <summary>
        /// Used as EmptyStateDescription when the fallback search with default filters is started.
        /// The next constant is used when there is nothing more to try.
        /// </summary>
        private const string EmptyDescriptionAlternativesFound = "Take a look at the properties we’ve found within your search area below.";
        private const string EmptyDescriptionNoProperties = "Please amend your filters or widen your search area and try again.";

        private readonly IHomePageNavigationService _homePageNavigationService;

        private PropertySearchQueryModel _lastQuery;
        private MvxObservableCollection<IPropertySearchResultBaseItem> _properties;
        private List<IPropertySearchResultBaseItem> _reSearchProperties;
        private bool _displayEmptyState;
        /// <summary>
        /// Becomes true once the fallback search has been started. Nothing in this class sets it
        /// back to false, so at most one fallback runs, and it also turns off the survey row.
        /// </summary>
        private bool _didReSearchHappen;
        private bool _isReSearchEmpty;
        /// <summary>
        /// Gates the fallback: an empty result starts the default-filter search only when this is
        /// true.
        /// </summary>
        private bool _hasFiltersBeenSelected;
        private SearchResultMetaData _searchResultMetaData;
        private string _resultsCountMessage;
        private string _sortSettingMessage;
        private string _emptyStateDescription;

        /// <summary>
        /// Refreshed from the result metadata on each load-more page.
        /// </summary>
        public int TotalNumberOfItems{ get; set; }

        /// <summary>
        /// Each get builds a new command around the handler, so the instance is not cached.
        /// </summary>
        [WatchConnection]
        public IMvxCommand SortResultsCommand
        {
            get
            {
                return new MvxAsyncCommand(HandleSortResults);
            }
        }

        [WatchConnection]
        public IMvxCommand<IPropertySearchResultBaseItem> PropertyDetailCommand
        {
            get
            {
                return new MvxAsyncCommand<IPropertySearchResultBaseItem>(HandlePropertyDetail);
            }
        }            

        [WatchConnection]
        public IMvxCommand BackToSearchFiltersCommand
        {
            get
            {
                return new MvxAsyncCommand(BackToSearchFilters);
            }
        }
        
        public PropertySearchResultsViewModel(ISearchCoordinator searchCoordinator, IPropertySearchService propertySearchService,
                                              ILocationServiceWrapper locationServiceWrapper, ITaskRunner taskRunner, IHomePageNavigationService homepageNavigationService)
        : base()
        {
            _searchCoordinator = searchCoordinator;
            _propertySearchService = propertySearchService;
            _locationServiceWrapper = locationServiceWrapper;
            _taskRunner = taskRunner;
            _homePageNavigationService = homepageNavigationService;
            PageTitle = "Search Results";
        }

        /// <summary>
        /// The first load is a search, not a sort, so the loading text reads "Searching...".
        /// </summary>
        public override async Task Initialize()
        {
            await PerformSearchOrSort(false);
        }

        /// <summary>
        /// The fetch runs on a pool thread. If the first page arrives while Properties is still
        /// null, the list is built through SearchResultsWithSurveyItem so the survey and
        /// empty-state rows apply. Later pages are appended as plain results. A failed fetch yields
        /// null, which leaves the list unchanged.
        /// </summary>
        public MvxNotifyTask LoadMoreAsync()
        {
            if (_executingTask == null || _executingTask.IsSuccessfullyCompleted)
            {
                _executingTask = MvxNotifyTask.Create(Task.Run(() =>
                {
                    return FetchAndReturnProperties().ContinueWith(t =>
                    {
                        var searchResult = t.Result;
                        if (searchResult != null)
                        {
                            TotalNumberOfItems = searchResult.MetaData.TotalItemCount;
                            if (Properties == null)
                            { 
                                Properties = SearchResultsWithSurveyItem(searchResult.Properties);
                                return;
                            }
                            Properties.AddRange(searchResult.Properties);
                        }
                    });
                })
               );
            }

            return _executingTask;
        }

        /// <summary>
        /// Moves the shared query to the next page before calling the service, and rolls it back on
        /// failure so a retry asks for the same page. Example: after page 1, a call requests page
        /// 2; if that fails, PageNumber goes back to 1 and the next call asks for page 2 again.
        /// </summary>
        private async Task<PropertySearchResultsModel> FetchAndReturnProperties()
        {
            var query = _searchCoordinator.QueryModel;
            query.PageNumber++;

            var searchResult = await _propertySearchService.SearchProperties(PropertySearchServiceOptionsHelper.UserTaskJson, query);

            if (!searchResult.IsSuccessStatusCode || searchResult.Content == null)
            {
                query.PageNumber--;
                return null;
            }

            return searchResult.Content;
        }

        /// <summary>
        /// On a failed status or empty content, shows an alert, goes back a view and leaves the
        /// list as it is. The error is logged only when the response carries an error object.
        /// </summary>
        public async Task PerformingSearch()
        {
            _searchCoordinator.QueryModel.PageNumber = 1;
            _searchCoordinator.QueryModel.PageSize = PropertySearchPageSize;

            var searchResult = await _propertySearchService.SearchProperties(PropertySearchServiceOptionsHelper.UserTaskJson,
                                                                             _searchCoordinator.QueryModel);

            if (!searchResult.IsSuccessStatusCode || searchResult.Content == null)
            {
                if (!searchResult.IsSuccessStatusCode && searchResult.Error != null)
                {
                    _logger.ErrorException("Performing property search or sort", searchResult.Error);
                }
                await _messageDialog.ErrorAlertAsync("Could not perform search, try again");
                _navigationService.GoBackView();
                return;
            }
                
            // Metadata and the count text are updated only after a successful response. For
            // example, a TotalItemCount of 42 gives "42 Properties".
            LastQuery = _searchCoordinator.QueryModel;
            SearchResultMetaData = searchResult.Content.MetaData;
            ResultsCountMessage = string.Format("{0} Properties", searchResult.Content.MetaData.TotalItemCount);
            var properties = SearchResultsWithSurveyItem(searchResult.Content.Properties);
            // True only when this call was the fallback search and it also came back empty.
            IsReSearchEmpty = DidReSearchHappen && searchResult.Content.Properties.Count == 0;
            // On Android, fallback results follow the existing empty-state item, so the message
            // stays above the alternatives; earlier results are left out, so a sort after a fallback
            // does not repeat them. A new collection is built so the list rebinds.
            if (_deviceService.IsAndroid() && Properties != null && DidReSearchHappen && !IsReSearchEmpty)
            {
                IEnumerable<IPropertySearchResultBaseItem> finalResults = Properties.Where(x => x is PropertySearchEmptyItemViewModel).Concat(properties);
                Properties = new MvxObservableCollection<IPropertySearchResultBaseItem>(finalResults);
                return;
            }
            // An empty fallback on Android replaces the list. The built collection already holds
            // the empty-state row with the no-properties message.
            if (_deviceService.IsAndroid() && IsReSearchEmpty)
            {
                Properties = new MvxObservableCollection<IPropertySearchResultBaseItem>(properties);
                return;
            }
            Properties = properties;
        }

        /// <summary>
        /// The loading dialog is hidden in finally, so it closes even when geocoding or the search
        /// throws, or when the method returns early. The sort message and IsInitialised are set
        /// only when the method gets past the try block without an early return or exception.
        /// </summary>
        private async Task PerformSearchOrSort(bool isSort)
		{
			var loadingText = isSort ? "Sorting..." : "Searching...";
			_messageDialog.ShowLoadingDialog(loadingText);
			try
			{
			await _locationServiceWrapper.GeocodeQueryModel(_searchCoordinator.QueryModel);
            // A 0,0 result means geocoding failed. Navigation goes back and the method stops
            // without searching.
            if (_searchCoordinator.QueryModel.Latitude == "0" && _searchCoordinator.QueryModel.Longitude == "0")
            {
                _navigationService.GoBackView();
                return;
            }

			// Loads the saved criteria, replaces its selected suggestion with the geocoded
			// coordinates and location, and saves it under both keys. Both stored criteria then
			// point at the location just searched.
			var propertySearchCriteria = new SearchPropertyCriteria().GetData("PropertySearchCriteria");
			propertySearchCriteria.SelectedSuggestion = new LocationSuggestionsResult.LocationSuggestion
			{
                Latitude = Convert.ToDouble(_searchCoordinator.QueryModel.Latitude),
                Longitude = Convert.ToDouble(_searchCoordinator.QueryModel.Longitude),
				Location = _searchCoordinator.QueryModel.Location
			};

			propertySearchCriteria.Save("PropertySearchCriteria");
			propertySearchCriteria.Save("PropertiesForYouSearchCriteria");

			// The home page refresh is published before the search runs, so it goes out whether or
			// not the search succeeds.
			_appMessagingCenter.PublishRefreshHomePageMessage(this, _homePageNavigationService.CurrentUserHomePage);

			await PerformingSearch();
			}
			finally
			{
				_messageDialog.HideLoadingDialog();
			}
			SortSettingMessage = _searchCoordinator.QueryModel.GetSortSettingMessage();
			IsInitialised = true;
		}

        /// <summary>
        /// DisplayEmptyState becomes true after a fallback or when there are no results. With
        /// results, the survey enabled and no fallback, the survey row goes in at index 1. For
        /// example, 20 results give 21 rows with the survey second, and a single result puts the
        /// survey last.
        /// </summary>
        private MvxObservableCollection<IPropertySearchResultBaseItem> SearchResultsWithSurveyItem(IList<SearchPropertyResult> properties)
        {
            DisplayEmptyState = DidReSearchHappen || properties.Count == 0;

            if (properties.Any() && SiteConfig.EnableSearchSurvey && !DidReSearchHappen)
            {
                var withSurveyView = new MvxObservableCollection<IPropertySearchResultBaseItem>(properties);
                withSurveyView.Insert(1, new PropertySearchSurveyItemViewModel());
                return withSurveyView;
            }
            // The first empty search with filters selected sets the fallback flag and starts the
            // default-filter search on the task runner without awaiting it. This call therefore
            // returns its empty list straight away, and the fallback replaces the list later. Any
            // other empty case gets the no-properties message and an event that tells a repeated
            // empty result apart from a first one.
            if (!properties.Any())
            {
                if (!DidReSearchHappen && HasFiltersBeenSelected)
                {
                    DidReSearchHappen = true;

                    EmptyStateDescription = EmptyDescriptionAlternativesFound;

                    _eventTrackerService.TrackEvent("SearchResult_ReSearchHappened");
                    _taskRunner.Run(async () =>
                    {
                        await PerformSearchWithDefaultFilters();
                    });
                }
                else
                {
                    EmptyStateDescription = EmptyDescriptionNoProperties;
                    if (DidReSearchHappen)
                    {
                        _eventTrackerService.TrackEvent("SearchResult_ReSearchHappened_EmptyAgain");
                    }
                    else
                    {
                        _eventTrackerService.TrackEvent("SearchResult_EmptySearch");
                    }
                }

                // Only Android gets the message as a row in the list. Other platforms get an empty
                // collection and show the state through DisplayEmptyState and
                // EmptyStateDescription.
                if (_deviceService.IsAndroid())
				{
					var whenEmptyView = new MvxObservableCollection<IPropertySearchResultBaseItem>(properties);
                    InsertEmptyStateItem(whenEmptyView, EmptyStateDescription);
					return whenEmptyView;
				}
			}
            return new MvxObservableCollection<IPropertySearchResultBaseItem>(properties);
        }

        /// <summary>
        /// Inserts the row only into an empty collection. A null collection makes the count check
        /// fail, so nothing is inserted.
        /// </summary>
        private void InsertEmptyStateItem(MvxObservableCollection<IPropertySearchResultBaseItem> properties, string emptyStateDescription)
        {
            int index = 0;
            if (properties?.Count == index)
            {
                var emptyItemViewModel = new PropertySearchEmptyItemViewModel
                {
                    EmptyStateDescription = emptyStateDescription
                };
                properties.Insert(index, emptyItemViewModel);
            }
        }

        /// <summary>
        /// Resets property type, search type, sale price range and bedroom range to the first
        /// option of each lookup list and excludes sold or let properties, then searches again from
        /// page 1. Because the fallback flag is already set, an empty result here ends with the
        /// no-properties message rather than another fallback.
        /// </summary>
        private async Task PerformSearchWithDefaultFilters()
        {
            _searchCoordinator.UpdatePropertyType(PropertySearchLookups.PropertyTypesList[0]);
            _searchCoordinator.UpdateSearchTypeAndPriceRange(PropertySearchType.AllProperties,
                                                             PropertySearchLookups.MinSalePriceRangeOptionsList[0],
                                                             PropertySearchLookups.MaxSalePriceRangeOptionsList[0]);
            _searchCoordinator.UpdateBedroomRange(PropertySearchLookups.MinBedroomRangeOptionsList[0],
                                                  PropertySearchLookups.MaxBedroomRangeOptionsList[0]);
            _searchCoordinator.IncludeSoldOrLet(false);

            await PerformingSearch();
        }

        /// <summary>
        /// Each option sets the sort on the shared query and reruns the whole search and sort flow.
        /// Cancel or dismissing the sheet matches no case, so no sort runs and the sorted event is
        /// skipped.
        /// </summary>
        private async Task HandleSortResults()
        {
            var buttons = new[]
            {
                "Highest Price",
                "Lowest Price",
                "Most Recent"
            };
            _eventTrackerService.TrackEvent("SearchResults_OpenFilters");
            var result = await _messageDialog.DisplayActionSheet("Sort By", "Cancel", null, buttons);
            switch (result)
            {
                case "Lowest Price":
                    _eventTrackerService.TrackEvent("SearchResults_SortByLowestPrice");
                    _searchCoordinator.QueryModel.SortBy = PropertySearchSortBy.PriceAscending;
                    SortSettingMessage = "Lowest Price";
                    await PerformSearchOrSort(true);
                    break;
                case "Highest Price":
                    _eventTrackerService.TrackEvent("SearchResults_SortByHighestPrice");
                    _searchCoordinator.QueryModel.SortBy = PropertySearchSortBy.PriceDescending;
                    SortSettingMessage = "Highest Price";
                    await PerformSearchOrSort(true);
                    break;
                case "Most Recent":
                    _eventTrackerService.TrackEvent("SearchResults_SortyByMostRecent");
                    _searchCoordinator.QueryModel.SortBy = PropertySearchSortBy.DateAdded;
                    SortSettingMessage = "Most Recent";
                    await PerformSearchOrSort(true);
                    break;
            }
            if (!string.IsNullOrEmpty(result) && !result.Equals("Cancel"))
            {
                // The event records the enum name that the query reports back through GetSortBy,
                // not the button text.
                Dictionary<string, string> propertySortedEventData = new Dictionary<string, string>()
                { {"SortedBy", Enum.GetName(typeof(PropertySearchSortBy), _searchCoordinator.QueryModel.GetSortBy()) } };
                _eventTrackerService.TrackEvent("SearchResultsSorted", propertySortedEventData);
            }
        }

        /// <summary>
        /// Only SearchPropertyResult rows open details, so taps on the survey or empty-state rows
        /// do nothing. A row without a positive Id shows a toast instead.
        /// </summary>
        async Task HandlePropertyDetail(IPropertySearchResultBaseItem obj = null)
        {
            var property = obj as SearchPropertyResult;
            if(property != null)
            {
                if(property.Id > 0)
                {
                    _eventTrackerService.TrackEvent("SearchResults_OpenPropertyListing"); 
                    IDictionary<string, object> parameters = new Dictionary<string, object>()
                    {
                        { "PropertyId", property.Id } 
                    };
                    await _navigationService.Navigate<PropertyDetailsViewModel>(parameters);
                }
                else
                {
                    _messageDialog.ShowToast("No property selected, please try again");
                }
            }
        }

        /// <summary>
        /// Android clears the navigation stack back to the search screen. Other platforms just
        /// close this view.
        /// </summary>
        private async Task BackToSearchFilters()
        {
            if (_deviceService.IsAndroid())
            {
                await _navigationService.NavigateWithClearStack<PropertySearchViewModel>();
            }
            else
            {
                await _navigationService.Close(this);
            }
        }

        public PropertySearchQueryModel LastQuery
        {
            get { return _lastQuery; }
            set { RaiseAndUpdate(ref _lastQuery, value); }
        }

        /// <summary>
        /// A new search or sort replaces this collection as a whole, while load-more appends to the
        /// existing one.
        /// </summary>
        public MvxObservableCollection<IPropertySearchResultBaseItem> Properties
        {
            get { return _properties; }
            set { RaiseAndUpdate(ref _properties, value); }
        }

        public List<IPropertySearchResultBaseItem> ReSearchProperties
        {
            get { return _reSearchProperties; }
            set { RaiseAndUpdate(ref _reSearchProperties, value); }
        }

        public bool DisplayEmptyState
        {
            get { return _displayEmptyState; }
            set { RaiseAndUpdate(ref _displayEmptyState, value); }
        }

        public bool DidReSearchHappen
        {
            get { return _didReSearchHappen; }
            set { RaiseAndUpdate(ref _didReSearchHappen, value); }
        }

        public bool IsReSearchEmpty
        {
            get { return _isReSearchEmpty; }
            set { RaiseAndUpdate(ref _isReSearchEmpty, value); }
        }

        public bool HasFiltersBeenSelected
        {
            get { return _hasFiltersBeenSelected; }
            set { RaiseAndUpdate(ref _hasFiltersBeenSelected, value); }
        }

        public SearchResultMetaData SearchResultMetaData
        {
            get { return _searchResultMetaData; }
            set { RaiseAndUpdate(ref _searchResultMetaData, value); }
        }

        public string ResultsCountMessage
        {
            get { return _resultsCountMessage; }
            set { RaiseAndUpdate(ref _resultsCountMessage, value); }
        }

        public string SortSettingMessage
        {
            get { return _sortSettingMessage; }
            set { RaiseAndUpdate(ref _sortSettingMessage, value); }
        }

        public string EmptyStateDescription
        {
            get { return _emptyStateDescription; }
            set { RaiseAndUpdate(ref _emptyStateDescription, value); }
        }
    }
}
