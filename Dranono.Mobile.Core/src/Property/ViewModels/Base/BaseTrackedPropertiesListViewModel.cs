/*
 * Drives a two-tab list screen, one tab per TrackedPropertyCategory. Each tab keeps its own item
 * collection, refreshing flag, pull-to-refresh flag, cancellation source and page-state manager,
 * and SelectedCategory decides which tab most operations act on. Loading starts in LoadPageData:
 * offline it reads cached items through LoadListItems, and online it resets to page one and
 * refreshes. A refresh runs LoadListItems on a background task, replaces the tab's collection only
 * when the new items differ, and then calls OnLoadedListItems. LoadListItems asks the subclass's
 * GetListItems for data and turns the outcome into a state on the tab's IPageStateManager, which
 * SetTabStateViaStateManager then copies into the bindable tab state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Property.ViewModels.Interfaces;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Query;
using Dranono.Mobile.Services.Common.Models.Query.Interfaces;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Shared.Common.Managers.Interfaces;

namespace Dranono.Mobile.Core.Property.ViewModels.Base
{
    /// <summary>
    /// Subclasses supply the data through GetListItems and decide through ShouldLoadMore whether
    /// another page exists; TItem is a reference type so a null selection and null responses can be
    /// represented.
    /// </summary>
    public abstract class BaseTrackedPropertiesListViewModel<TItem> :
        BaseViewModel,
        ITrackedPropertiesListViewModel<TItem>
        where TItem : class
    {
        private const string EventArea = nameof(BaseTrackedPropertiesListViewModel<TItem>);

        /// <summary>
        /// One state manager per tab. Each PageState change is written to the matching manager
        /// first, and it only reaches the bindable tab-state property when
        /// SetTabStateViaStateManager copies the manager's PageState across.
        /// </summary>
        protected readonly IPageStateManager _trackedPropertiesTabStateManager;
        protected readonly IPageStateManager _interestNotedTabStateManager;

        private TrackedPropertyCategory _selectedCategory;
        private int _selectedCategoryIndex;
        /// <summary>
        /// Each tab has its own collection. Full loads swap in a whole new instance through the
        /// property setter, while extra pages are appended to the existing instance with AddRange.
        /// </summary>
        private RangeSupportObservableCollection<TItem> _listItemsTrackedProperties = new RangeSupportObservableCollection<TItem>();
        private RangeSupportObservableCollection<TItem> _listItemsInterestNotedProperties = new RangeSupportObservableCollection<TItem>();
        /// <summary>
        /// Replaced by a localized message from ShowNoItemsMessage whenever SelectedCategory is
        /// set.
        /// </summary>
        private string _noItemsFoundText = "No items found";
        private bool _isTrackedPropertiesPullToRefreshEnabled = true;
        private bool _isInterestNotedPropertiesPullToRefreshEnabled = true;
        /// <summary>
        /// The tracked tab starts selected; afterwards the SelectedCategory setter keeps this flag
        /// and the interest-noted one opposite for both known categories.
        /// </summary>
        private bool _isTrackedPropertiesSelected = true;
        private bool _isInterestNotedPropertiesSelected;
        private bool _isTrackedPropertiesRefreshing;
        private bool _isInterestNotedPropertiesRefreshing;
        private PageState _trackedPropertiesTabState;
        private PageState _interestNotedPropertiesTabState;

        /// <summary>
        /// Shared by both tabs, so there is one page counter rather than one per tab; RefreshData
        /// resets it to 1 and LoadMoreData increments it.
        /// </summary>
        protected IPagedListQueryModel PagedListQueryModel;

        /// <summary>
        /// Per-tab cancellation sources: GetTabCancellationTokenSource creates them when needed,
        /// OnPageAppearing recreates them, and OnPageDisappearing cancels and disposes them.
        /// </summary>
        protected PBCancellationTokenSource TrackedPropertiesRefreshCS { get; set; }
        protected PBCancellationTokenSource InterestNotedProperitesRefreshCS { get; set; }

        /// <summary>
        /// Set by LoadListItems to whether the last GetListItems response was non-null; passed
        /// along when a tab enters the Offline state.
        /// </summary>
        protected bool HasCacheResult { get; set; }

        /// <summary>
        /// Set by OnLoadedListItems when a cache load finishes and cleared at the start of
        /// LoadBasePageData. While true, LoadListItems disables pull-to-refresh, and
        /// UpdateOfflinePageState chooses Offline over LoadedOffline.
        /// </summary>
        protected bool HasPopulatedOffline { get; set; }

        protected bool HasPopulatedOnline { get; set; }

        /// <summary>
        /// Can be set directly or through SelectItem; only SelectItem triggers
        /// OnSelectedItemChanged.
        /// </summary>
        public TItem SelectedItem { get; set; }

        public TrackedPropertyCategory SelectedCategory
        {
            get => _selectedCategory;
            // Switching tabs updates the index to the enum's numeric value, the empty-list message
            // and the two selection flags. A value outside the two known categories still updates
            // the index and message but leaves both flags as they were.
            set
            {
                RaiseAndUpdate(ref _selectedCategory, value);
                SelectedCategoryIndex = (int)value;
                NoItemsFoundText = ShowNoItemsMessage(value);
                switch (value)
                {
                    case TrackedPropertyCategory.TrackedProperites:
                        IsTrackedPropertiesSelected = true;
                        IsInterestNotedPropertiesSelected = false;
                        break;

                    case TrackedPropertyCategory.InterestNotedProperites:
                        IsTrackedPropertiesSelected = false;
                        IsInterestNotedPropertiesSelected = true;
                        break;
                }
            }
        }

        public RangeSupportObservableCollection<TItem> ListItemsTrackedProperties
        {
            get => _listItemsTrackedProperties;
            set => RaiseAndUpdate(ref _listItemsTrackedProperties, value);
        }

        public RangeSupportObservableCollection<TItem> ListItemsInterestNotedProperties
        {
            get => _listItemsInterestNotedProperties;
            set => RaiseAndUpdate(ref _listItemsInterestNotedProperties, value);
        }

        public int SelectedCategoryIndex
        {
            get => _selectedCategoryIndex;
            set => RaiseAndUpdate(ref _selectedCategoryIndex, value);
        }

        public string NoItemsFoundText
        {
            get => _noItemsFoundText;
            set => RaiseAndUpdate(ref _noItemsFoundText, value);
        }

        public bool IsTrackedPropertiesPullToRefreshEnabled
        {
            get => _isTrackedPropertiesPullToRefreshEnabled;
            set => RaiseAndUpdate(ref _isTrackedPropertiesPullToRefreshEnabled, value);
        }

        public bool IsInterestNotedPropertiesPullToRefreshEnabled
        {
            get => _isInterestNotedPropertiesPullToRefreshEnabled;
            set => RaiseAndUpdate(ref _isInterestNotedPropertiesPullToRefreshEnabled, value);
        }

        public bool IsTrackedPropertiesSelected
        {
            get => _isTrackedPropertiesSelected;
            set => RaiseAndUpdate(ref _isTrackedPropertiesSelected, value);
        }

        public bool IsInterestNotedPropertiesSelected
        {
            get => _isInterestNotedPropertiesSelected;
            set => RaiseAndUpdate(ref _isInterestNotedPropertiesSelected, value);
        }

        public bool IsTrackedPropertiesRefreshing
        {
            get => _isTrackedPropertiesRefreshing;
            set => RaiseAndUpdate(ref _isTrackedPropertiesRefreshing, value);
        }

        public bool IsInterestNotedPropertiesRefreshing
        {
            get => _isInterestNotedPropertiesRefreshing;
            set => RaiseAndUpdate(ref _isInterestNotedPropertiesRefreshing, value);
        }

        public PageState TrackedPropertiesTabState
        {
            get => _trackedPropertiesTabState;
            set => RaiseAndUpdate(ref _trackedPropertiesTabState, value);
        }

        public PageState InterestNotedPropertiesTabState
        {
            get => _interestNotedPropertiesTabState;
            set => RaiseAndUpdate(ref _interestNotedPropertiesTabState, value);
        }

        /// <summary>
        /// Runs LoadMoreData without the cache; built in the constructor.
        /// </summary>
        public ICommand LoadMoreDataCommand { get; set; }

        protected BaseTrackedPropertiesListViewModel(
            IPageStateManager trackedPropertiesTabStateManager,
            IPageStateManager interestNotedTabStateManager)
        {
            _trackedPropertiesTabStateManager = trackedPropertiesTabStateManager;
            _interestNotedTabStateManager = interestNotedTabStateManager;

            // Paging starts at page 1 with 20 items per page.
            PagedListQueryModel = new PagedListQueryModel
            {
                PageNumber = 1,
                PageSize = 20
            };

            // Both commands are created through RateLimitCommandWrapper. The task returned by
            // LoadMoreData is passed to HandleFault, with the method name as its label.
            LoadMoreDataCommand = RateLimitCommandWrapper.Create(() => LoadMoreData(false).HandleFault(nameof(LoadMoreData)));

            // The inherited RefreshDataCommand is pointed at OnRefreshListData.
            RefreshDataCommand = RateLimitCommandWrapper.Create(OnRefreshListData);
        }

        /// <summary>
        /// Ignores a refresh request while the selected tab already reports refreshing. Because
        /// RefreshData sets PageNumber to 1 before BaseRefreshData's own check, exiting here keeps
        /// the page counter of the refresh already in progress.
        /// </summary>
        private void OnRefreshListData()
        {
            if (IsTabRefreshing(SelectedCategory))
            {
                return;
            }

            RefreshData();
        }

        /// <summary>
        /// Returns 0 for a null collection or an unknown category, so callers can pass the result
        /// straight to the state manager.
        /// </summary>
        private int GetTabListItemsCount(TrackedPropertyCategory category)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    return ListItemsTrackedProperties?.Count ?? 0;

                case TrackedPropertyCategory.InterestNotedProperites:
                    return ListItemsInterestNotedProperties?.Count ?? 0;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// An unknown category never counts as refreshing.
        /// </summary>
        private bool IsTabRefreshing(TrackedPropertyCategory category)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    return IsTrackedPropertiesRefreshing;

                case TrackedPropertyCategory.InterestNotedProperites:
                    return IsInterestNotedPropertiesRefreshing;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Lets subclasses tell whether a tab has not loaded yet or last timed out. It reads the
        /// bindable tab state, not the manager.
        /// </summary>
        protected bool HasInitialTabState(TrackedPropertyCategory category)
        {
            var initialStateAndOrTimeout = false;

            // Only the Initial and Timeout states count as initial; every other state returns false.
            var pageState = GetCurrentTabState(category);
            switch (pageState)
            {
                case PageState.Initial:
                case PageState.Timeout:
                    initialStateAndOrTimeout = true;
                    break;
            }

            return initialStateAndOrTimeout;
        }

        /// <summary>
        /// Forwards a PageState to the given tab's state manager. Offline uses both listItemsCount
        /// and hasCachedResult, Error and NoResults use only the count, and the other states ignore
        /// both. States with no case here, such as Initial, and unknown categories do nothing. The
        /// view sees the change only after SetTabStateViaStateManager runs.
        /// </summary>
        private void SetStateForTabStateManager(PageState state, TrackedPropertyCategory category, int listItemsCount = 0, bool hasCachedResult = false)
        {
            switch (state)
            {
                case PageState.Loading:
                    switch (category)
                    {
                        case TrackedPropertyCategory.TrackedProperites:
                            _trackedPropertiesTabStateManager.SetLoadingState();
                            break;

                        case TrackedPropertyCategory.InterestNotedProperites:
                            _interestNotedTabStateManager.SetLoadingState();
                            break;
                    }

                    break;

                case PageState.Loaded:
                    switch (category)
                    {
                        case TrackedPropertyCategory.TrackedProperites:
                            _trackedPropertiesTabStateManager.SetLoadedState();
                            break;

                        case TrackedPropertyCategory.InterestNotedProperites:
                            _interestNotedTabStateManager.SetLoadedState();
                            break;
                    }

                    break;

                case PageState.Offline:
                    switch (category)
                    {
                        case TrackedPropertyCategory.TrackedProperites:
                            _trackedPropertiesTabStateManager.SetOfflineState(listItemsCount, hasCachedResult);
                            break;

                        case TrackedPropertyCategory.InterestNotedProperites:
                            _interestNotedTabStateManager.SetOfflineState(listItemsCount, hasCachedResult);
                            break;
                    }
                    break;

                case PageState.Error:
                    switch (category)
                    {
                        case TrackedPropertyCategory.TrackedProperites:
                            _trackedPropertiesTabStateManager.SetErrorState(listItemsCount);
                            break;

                        case TrackedPropertyCategory.InterestNotedProperites:
                            _interestNotedTabStateManager.SetErrorState(listItemsCount);
                            break;
                    }
                    break;

                case PageState.NoResults:
                    switch (category)
                    {
                        case TrackedPropertyCategory.TrackedProperites:
                            _trackedPropertiesTabStateManager.SetNoResultsState(listItemsCount);
                            break;

                        case TrackedPropertyCategory.InterestNotedProperites:
                            _interestNotedTabStateManager.SetNoResultsState(listItemsCount);
                            break;
                    }
                    break;

                case PageState.LoadedOffline:
                    switch (category)
                    {
                        case TrackedPropertyCategory.TrackedProperites:
                            _trackedPropertiesTabStateManager.SetLoadedOfflineState();
                            break;

                        case TrackedPropertyCategory.InterestNotedProperites:
                            _interestNotedTabStateManager.SetLoadedOfflineState();
                            break;
                    }
                    break;

                case PageState.Timeout:
                    switch (category)
                    {
                        case TrackedPropertyCategory.TrackedProperites:
                            _trackedPropertiesTabStateManager.SetTimeoutState();
                            break;

                        case TrackedPropertyCategory.InterestNotedProperites:
                            _interestNotedTabStateManager.SetTimeoutState();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the manager's current PageState into one tab's bindable property; it has to
        /// follow each SetStateForTabStateManager call whose result should become visible.
        /// </summary>
        private void SetTabStateViaStateManager(TrackedPropertyCategory category)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    TrackedPropertiesTabState = _trackedPropertiesTabStateManager.PageState;
                    break;

                case TrackedPropertyCategory.InterestNotedProperites:
                    InterestNotedPropertiesTabState = _interestNotedTabStateManager.PageState;
                    break;
            }
        }

        private void SetPullToRefreshStatus(bool enabled, TrackedPropertyCategory category)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    IsTrackedPropertiesPullToRefreshEnabled = enabled;
                    break;

                case TrackedPropertyCategory.InterestNotedProperites:
                    IsInterestNotedPropertiesPullToRefreshEnabled = enabled;
                    break;
            }
        }

        private void SetIsRefreshingStatus(bool enabled, TrackedPropertyCategory category)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    IsTrackedPropertiesRefreshing = enabled;
                    break;

                case TrackedPropertyCategory.InterestNotedProperites:
                    IsInterestNotedPropertiesRefreshing = enabled;
                    break;
            }
        }

        /// <summary>
        /// Unknown categories read as Initial, which HasInitialTabState treats as not yet loaded.
        /// </summary>
        private PageState GetCurrentTabState(TrackedPropertyCategory category)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    return TrackedPropertiesTabState;

                case TrackedPropertyCategory.InterestNotedProperites:
                    return InterestNotedPropertiesTabState;

                default:
                    return PageState.Initial;
            }
        }

        /// <summary>
        /// Used when connectivity drops: the selected tab loses pull-to-refresh and its refreshing
        /// flag. A tab last filled from the cache shows Offline, with its item count and whether
        /// the cache returned anything; any other tab shows LoadedOffline.
        /// </summary>
        private void UpdateOfflinePageState()
        {
            var category = SelectedCategory;

            SetPullToRefreshStatus(false, category);
            SetIsRefreshingStatus(false, category);

            if (HasPopulatedOffline)
            {
                SetStateForTabStateManager(PageState.Offline, category, GetTabListItemsCount(category), HasCacheResult);
            }
            else
            {
                SetStateForTabStateManager(PageState.LoadedOffline, category);
            }

            SetTabStateViaStateManager(category);
        }

        /// <summary>
        /// Swaps in a new empty instance through the property setter instead of clearing the
        /// existing collection.
        /// </summary>
        private void InitializeListItems(TrackedPropertyCategory category)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    ListItemsTrackedProperties = new RangeSupportObservableCollection<TItem>();
                    break;

                case TrackedPropertyCategory.InterestNotedProperites:
                    ListItemsInterestNotedProperties = new RangeSupportObservableCollection<TItem>();
                    break;
            }
        }

        /// <summary>
        /// Initial load of the selected tab: it empties the list, shows Loading and clears both
        /// populated flags. Offline, it loads cached items and marks the tab populated from cache.
        /// Online, it clears the refreshing flag first so that BaseRefreshData's already-refreshing
        /// guard does not skip the request, then calls RefreshData. It always returns true, and the
        /// online refresh carries on in the background after this method returns.
        /// </summary>
        private async Task<bool> LoadBasePageData()
        {
            var category = SelectedCategory;

            InitializeListItems(category);

            SetStateForTabStateManager(PageState.Loading, category);

            HasPopulatedOffline = false;
            HasPopulatedOnline = false;

            var isInternetConnected = ServiceGlobals.IsInternetConnected();
            if (!isInternetConnected)
            {
                switch (category)
                {
                    case TrackedPropertyCategory.TrackedProperites:
                        var trackedProperties = await LoadListItems(true, category);
                        // A null cache result becomes an empty collection, so this path does not
                        // leave the tab's list null.
                        ListItemsTrackedProperties = trackedProperties != null ? new RangeSupportObservableCollection<TItem>(trackedProperties) : new RangeSupportObservableCollection<TItem>();
                        break;
                    case TrackedPropertyCategory.InterestNotedProperites:
                        var interestedNotedProperties = await LoadListItems(true, category);
                        ListItemsInterestNotedProperties = interestedNotedProperties != null ? new RangeSupportObservableCollection<TItem>(interestedNotedProperties) : new RangeSupportObservableCollection<TItem>();
                        break;
                }

                // Marks the tab as populated from cache and clears its refreshing flag.
                OnLoadedListItems(true, category);
            }
            else
            {
                SetIsRefreshingStatus(false, category);
                RefreshData();
            }

            return true;
        }

        /// <summary>
        /// Fetches one batch through GetListItems and maps the outcome to a tab state without
        /// touching the lists. Online: a null or empty response gives NoResults unless cancelled, a
        /// cancelled request returns null, and anything else gives Loaded. Offline: null or empty
        /// gives Offline, anything else gives LoadedOffline, and pull-to-refresh is turned off
        /// either way. Exceptions are logged and tracked and produce an empty list, and the finally
        /// block publishes the tab's state on every path.
        /// </summary>
        public async Task<ICollection<TItem>> LoadListItems(bool fromCache, TrackedPropertyCategory category, int listItemsCount = 0)
        {
            // Pull-to-refresh stays available only when online and the tab has not been populated
            // from the cache.
            SetPullToRefreshStatus(!HasPopulatedOffline && IsOnline, category);

            // The token is checked only after GetListItems finishes, to decide whether its result
            // still counts.
            var tokenSource = GetTabCancellationTokenSource(category);
            var token = tokenSource.Token;
            try
            {
                var response = await IndicateActivityDuringTask(GetListItems(fromCache, category));
                // Any non-null response counts as a cached result here, even an empty one.
                HasCacheResult = response != null;

                // Since && binds tighter than ||, this is true whenever the response is null or
                // has zero items, whether or not it came from the cache. For example, a network
                // response of 0 items gives true and one of 5 items gives false.
                var shouldLoadedNoResults = fromCache && response != null && response.Count == 0 || response == null || response.Count == 0;
                if (IsOnline)
                {
                    if (shouldLoadedNoResults && !token.IsCancellationRequested)
                    {
                        SetStateForTabStateManager(PageState.NoResults, category, response?.Count ?? 0);
                        return response;
                    }

                    // A cancelled online request returns null. LoadMoreData then appends nothing,
                    // and ListRequiresUpdate reports no update.
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }

                    SetStateForTabStateManager(PageState.Loaded, category);
                }
                else
                {
                    if (shouldLoadedNoResults)
                    {
                        SetStateForTabStateManager(PageState.Offline, category, response?.Count ?? 0, HasCacheResult);
                        SetPullToRefreshStatus(false, category);
                        return response;
                    }

                    SetStateForTabStateManager(PageState.LoadedOffline, category);
                    SetPullToRefreshStatus(false, category);
                }

                return response;
            }
            catch (UnsuccessfulRequestException ex)
            {
                // A timeout wrapped in UnsuccessfulRequestException gets its own Timeout state,
                // which HasInitialTabState reports like Initial. Any other request failure shows
                // Error with the tab's current item count.
                if (ex.InnerException is TimeoutException)
                {
                    SetStateForTabStateManager(PageState.Timeout, category);

                    Logger.Error(ex.InnerException);
                    var customProps = new Dictionary<string, string>
                                      {
                                          {"location", ex.Message},
                                          {"error", "Timeout: " + ex.InnerException?.Message}
                                      };
                    EventTracker.TrackException(ex, EventAreaTypes.ClientUIReadyToVisibleTime, "BaseTrackedPropertiesListViewModel.LoadListItems", ex.Message, customProps);
                }
                else
                {
                    SetStateForTabStateManager(PageState.Error, category, GetTabListItemsCount(category));

                    Logger.Error(ex.InnerException ?? ex);
                    EventTracker.TrackHandlerException(ex.InnerException ?? ex, $"UnexpectedError: {ex.Message}", AppGlobals.ToDictionary(true));
                }
            }
            catch (Exception ex)
            {
                SetStateForTabStateManager(PageState.Error, category, GetTabListItemsCount(category));

                Logger.Error(ex);
                EventTracker.TrackHandlerException(ex, $"UnexpectedError: {ex.Message}", AppGlobals.ToDictionary(true));
            }
            finally
            {
                SetTabStateViaStateManager(category);
            }

            // Reached only after an exception was caught; callers get an empty list rather than
            // null.
            return new List<TItem>();
        }

        /// <summary>
        /// Decides whether a refresh result should replace the tab's list. Null means no update. A
        /// count difference means an update, and so do two empty lists, so an empty result still
        /// installs a new collection. With equal non-zero counts, both lists are serialized to JSON
        /// with UTC date handling and compared as strings. For example, 3 items against 3 items
        /// that differ in one field gives true, and identical items give false.
        /// </summary>
        private bool ListRequiresUpdate(ICollection<TItem> items, TrackedPropertyCategory category)
        {
            if (items == null)
            {
                return false;
            }

            var listItemsCount = GetTabListItemsCount(category);
            if (items.Count != listItemsCount || (items.Count == 0 && listItemsCount == 0))
            {
                return true;
            }

            var jsonResolver = new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    // Both strings get the same ".0000" to ".0" replacement, so a value written as
                    // 1.0000 on one side matches 1.0 on the other.
                    var oldTrackedPropertesJson = JsonConvert.SerializeObject(ListItemsTrackedProperties, jsonResolver).Replace(".0000", ".0");
                    var newTrackedPropertesJson = JsonConvert.SerializeObject(items, jsonResolver).Replace(".0000", ".0");
                    return oldTrackedPropertesJson != newTrackedPropertesJson;

                case TrackedPropertyCategory.InterestNotedProperites:
                    var oldInterestNotedPropertesJson = JsonConvert.SerializeObject(ListItemsInterestNotedProperties, jsonResolver).Replace(".0000", ".0");
                    var newInterestNotedPropertesJson = JsonConvert.SerializeObject(items, jsonResolver).Replace(".0000", ".0");
                    return oldInterestNotedPropertesJson != newInterestNotedPropertesJson;
            }

            return false;
        }

        /// <summary>
        /// Assigns through the property setter, so the tab gets the new instance; unknown
        /// categories are ignored.
        /// </summary>
        private void SetListItems(TrackedPropertyCategory category, RangeSupportObservableCollection<TItem> listItems)
        {
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    ListItemsTrackedProperties = listItems;
                    break;
                case TrackedPropertyCategory.InterestNotedProperites:
                    ListItemsInterestNotedProperties = listItems;
                    break;
            }
        }

        /// <summary>
        /// Refreshes the selected tab. It is skipped if the tab is already refreshing or the device
        /// is offline, and IsOnline is updated along the way. Otherwise it marks the tab
        /// refreshing, shows Loading and starts LoadListItems on a background task that is not
        /// awaited. Inside the task, a changed result replaces the list unless the tab's token was
        /// cancelled in the meantime, in which case the state becomes NoResults instead. Every path
        /// that completes without an exception calls OnLoadedListItems, which clears the refreshing
        /// flag.
        /// </summary>
        private void BaseRefreshData()
        {
            var category = SelectedCategory;
            if (IsTabRefreshing(category))
            {
                return;
            }

            // LoadListItems later reads IsOnline to choose between online and offline states, so
            // it is refreshed here first.
            IsOnline = ServiceGlobals.IsInternetConnected();
            if (!IsOnline)
            {
                return;
            }

            var tokenSource = GetTabCancellationTokenSource(category);
            // This catch and finally cover only the scheduling of the task. The finally runs right
            // after Task.Run returns and publishes the Loading state set above, and faults inside
            // the task go to HandleFault.
            try
            {
                SetIsRefreshingStatus(true, category);
                SetStateForTabStateManager(PageState.Loading, category);

                // Task.Run is given the tab's token, so a source that is already cancelled at this
                // point stops the task from starting.
                Task.Run(async () =>
                         {
                             var response = await LoadListItems(false, category);
                             if (ListRequiresUpdate(response, category))
                             {
                                 // The new collection is built before the cancellation check, and
                                 // the old list stays in place when the token has been cancelled.
                                 var listItems = new RangeSupportObservableCollection<TItem>(response);
                                 if (tokenSource.IsCancellationRequested)
                                 {
                                     SetStateForTabStateManager(PageState.NoResults, category);
                                     SetTabStateViaStateManager(category);
                                     OnLoadedListItems(false, category);
                                     return;
                                 }

                                 SetListItems(category, listItems);
                             }
                             else if (tokenSource.IsCancellationRequested)
                             {
                                 SetStateForTabStateManager(PageState.NoResults, category);
                                 SetTabStateViaStateManager(category);
                                 OnLoadedListItems(false, category);
                                 return;
                             }

                             OnLoadedListItems(false, category);
                         }, tokenSource.Token).HandleFault(nameof(BaseRefreshData));
            }
            catch (Exception ex)
            {
                SetStateForTabStateManager(PageState.Error, category, GetTabListItemsCount(category));

                EventTracker.TrackHandlerException(ex, $"UnexpectedError: {ex.Message}", AppGlobals.ToDictionary(true));
            }
            finally
            {
                SetTabStateViaStateManager(category);
            }
        }

        /// <summary>
        /// Returns the tab's source, creating a new one when the property is null or reports
        /// IsDisposed. Callers after OnPageDisappearing therefore get a new source rather than the
        /// disposed one. An unknown category returns null, which LoadMoreData checks for.
        /// </summary>
        protected PBCancellationTokenSource GetTabCancellationTokenSource(TrackedPropertyCategory category)
        {
            PBCancellationTokenSource tokenSource = null;

            if (category == TrackedPropertyCategory.TrackedProperites)
            {
                if (TrackedPropertiesRefreshCS == null || TrackedPropertiesRefreshCS.IsDisposed)
                {
                    TrackedPropertiesRefreshCS = new PBCancellationTokenSource();
                }

                tokenSource = TrackedPropertiesRefreshCS;
            }
            else if (category == TrackedPropertyCategory.InterestNotedProperites)
            {
                if (InterestNotedProperitesRefreshCS == null || InterestNotedProperitesRefreshCS.IsDisposed)
                {
                    InterestNotedProperitesRefreshCS = new PBCancellationTokenSource();
                }

                tokenSource = InterestNotedProperitesRefreshCS;
            }

            return tokenSource;
        }

        /// <summary>
        /// Any category other than the interest-noted one gets the tracked-properties message.
        /// </summary>
        protected string ShowNoItemsMessage(TrackedPropertyCategory category)
        {
            var value = AppResources.TrackedProperties_NoItems;
            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    value = AppResources.TrackedProperties_NoItems;
                    break;

                case TrackedPropertyCategory.InterestNotedProperites:
                    value = AppResources.InterestNoted_NoItems;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Receives a weak reference to the view model and returns early if its target is gone.
        /// Otherwise it runs the base handler first, then refreshes the target when online or
        /// switches its selected tab to the offline presentation.
        /// </summary>
        protected override void ConnectivityChanged(WeakReference weakSelf)
        {
            if (!weakSelf.IsAlive)
            {
                return;
            }

            base.ConnectivityChanged(weakSelf);

            var viewModel = (BaseTrackedPropertiesListViewModel<TItem>)weakSelf.Target;
            if (viewModel == null)
            {
                return;
            }

            if (viewModel.IsOnline)
            {
                viewModel.RefreshData();
            }
            else
            {
                viewModel.UpdateOfflinePageState();
            }
        }

        /// <summary>
        /// Records whether the last finished load came from the cache or the network, and clears
        /// the tab's refreshing flag so BaseRefreshData will run for it again. Overrides must call
        /// the base implementation to keep these flags correct.
        /// </summary>
        protected virtual void OnLoadedListItems(bool fromCache, TrackedPropertyCategory category)
        {
            if (fromCache)
            {
                HasPopulatedOffline = true;
            }
            else
            {
                HasPopulatedOnline = true;
            }

            SetIsRefreshingStatus(false, category);
        }

        protected virtual void OnSelectedItemChanged()
        {
        }

        /// <summary>
        /// Selecting the current non-null item again does nothing. A null item is always applied
        /// and always triggers OnSelectedItemChanged.
        /// </summary>
        public void SelectItem(TItem item)
        {
            if (item != null && item.Equals(SelectedItem))
            {
                return;
            }

            SelectedItem = item;
            OnSelectedItemChanged();
        }

        /// <summary>
        /// Each appearance creates new cancellation sources for both tabs and clears the selection.
        /// It refreshes only when the shown state no longer matches connectivity: an
        /// offline-looking tab while online, or a loaded tab while offline. When still offline,
        /// RefreshData only resets PageNumber to 1 and updates IsOnline before BaseRefreshData
        /// returns. Other states, such as Loading, Error or Timeout, start no refresh here.
        /// </summary>
        public override void OnPageAppearing()
        {
            base.OnPageAppearing();

            TrackedPropertiesRefreshCS = new PBCancellationTokenSource();
            InterestNotedProperitesRefreshCS = new PBCancellationTokenSource();

            SelectedItem = default(TItem);

            var shouldRefresh = false;
            switch (GetCurrentTabState(SelectedCategory))
            {
                case PageState.Offline:
                case PageState.LoadedOffline:
                    shouldRefresh = IsOnline;
                    break;

                case PageState.Loaded:
                case PageState.NoResults:
                    shouldRefresh = !IsOnline;
                    break;
            }

            if (shouldRefresh)
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Cancels and disposes both sources, so a refresh still running sees the cancellation when
        /// it checks. This relies on OnPageAppearing having created both sources;
        /// GetTabCancellationTokenSource or the next appearance supplies new ones.
        /// </summary>
        public override void OnPageDisappearing()
        {
            base.OnPageDisappearing();

            TrackedPropertiesRefreshCS.Cancel();
            TrackedPropertiesRefreshCS.Dispose();

            InterestNotedProperitesRefreshCS.Cancel();
            InterestNotedProperitesRefreshCS.Dispose();
        }

        /// <summary>
        /// Appends the next page to the selected tab. It stops if the subclass reports nothing more
        /// to load or the tab's token is cancelled. PageNumber is incremented before the request,
        /// for example from 1 to 2 for the second page. A null result appends nothing, and an empty
        /// list appends zero items.
        /// </summary>
        protected async Task LoadMoreData(bool useCache)
        {
            var category = SelectedCategory;
            var tokenSource = GetTabCancellationTokenSource(category);

            if (!ShouldLoadMore(category) || (tokenSource != null && tokenSource.IsCancellationRequested))
            {
                return;
            }

            PagedListQueryModel.PageNumber++;

            var response = await LoadListItems(useCache, category);
            if (response == null)
            {
                return;
            }

            switch (category)
            {
                case TrackedPropertyCategory.TrackedProperites:
                    ListItemsTrackedProperties.AddRange(response);
                    break;

                case TrackedPropertyCategory.InterestNotedProperites:
                    ListItemsInterestNotedProperties.AddRange(response);
                    break;
            }
        }

        /// <summary>
        /// Subclass hook that returns the items. useCache is true for offline loads from
        /// LoadBasePageData and false for refreshes and for the load-more command, and the result
        /// may be null.
        /// </summary>
        protected abstract Task<ICollection<TItem>> GetListItems(bool useCache, TrackedPropertyCategory category);
        /// <summary>
        /// Checked by LoadMoreData before each further page is requested.
        /// </summary>
        protected abstract bool ShouldLoadMore(TrackedPropertyCategory category);

        /// <summary>
        /// Page-load entry point; it delegates to LoadBasePageData.
        /// </summary>
        protected override async Task<bool> LoadPageData()
        {
            return await LoadBasePageData();
        }

        /// <summary>
        /// Every refresh restarts paging at page 1 before fetching, even when BaseRefreshData then
        /// returns early.
        /// </summary>
        protected override void RefreshData()
        {
            PagedListQueryModel.PageNumber = 1;

            BaseRefreshData();
        }
    }
}
