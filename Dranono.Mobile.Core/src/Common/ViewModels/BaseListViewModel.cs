/*
 * Base for list screens whose subclasses supply only GetListItems(useCache), while this class
 * decides when it runs and how its outcome becomes screen state. LoadListItems wraps the call,
 * turns the result into an IPageStateManager state and copies that state into PageState.
 * LoadPageData takes the cache path when offline and otherwise hands off to RefreshData.
 * RefreshData fetches on a background task and swaps ListItems only if ListRequiresUpdate sees a
 * change, and CachedRefresh tries the cache before the network. IsRefreshing keeps refreshes from
 * overlapping and is cleared by OnLoadedListItems. Both cancellation sources are recreated on each
 * appearance and cancelled and disposed on disappearance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Shared.Common.Managers.Interfaces;
using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Shared.Common.ViewModels.Interfaces;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public abstract class BaseListViewModel<TList, TItem> : BaseViewModel, IListViewModel<TList, TItem>
    {
        protected readonly IPageStateManager PageStateManager;
        /// <summary>
        /// Replaced on each appearance, on each RefreshData, and by a CachedRefresh that interrupts
        /// a refresh; each background run captures its token when it starts.
        /// </summary>
        protected CancellationTokenSource RefreshCancellationSource { get; set; }
        /// <summary>
        /// Token source for the task started by CachedRefresh; each new call cancels the previous
        /// source before replacing it.
        /// </summary>
        private CancellationTokenSource _cachedRefreshCancellationSource;

        private string _noItemsFoundText = "No items found";
        private bool _showRefreshButton = true;
        private RangeSupportObservableCollection<TList> _listItems = new RangeSupportObservableCollection<TList>();
        private bool _hasProperty;
        private bool _isPullToRefreshEnabled = true;
        /// <summary>
        /// Starts true, so RefreshData returns at once until something clears it. LoadPageData
        /// clears it before its online refresh, and OnLoadedListItems clears it after each load.
        /// </summary>
        private bool _isRefreshing = true;
        private string _activityTotal;

        protected BaseListViewModel()
        {
            PageStateManager = Services.InversionOfControl.IoC.Container.TryGet<IPageStateManager>();
            RefreshDataCommand = RateLimitCommandWrapper.Create(OnRefreshListData);
        }

        /// <summary>
        /// Skips the command while a refresh is running; RefreshData makes the same check, but this
        /// one also holds for subclasses that override RefreshData.
        /// </summary>
        private void OnRefreshListData()
        {
            if (IsRefreshing)
                return;
            
            RefreshData();
        }

        /// <summary>
        /// A non-null item equal to the current selection is ignored. Null is always assigned and
        /// always raises OnSelectedItemChanged, so a selection can be cleared.
        /// </summary>
        public void SelectItem(TItem item)
        {
            if (item != null)
            {
                if (item.Equals(SelectedItem))
                    return;
            }

            SelectedItem = item;

            OnSelectedItemChanged();
        }

        public override void OnPageAppearing()
        {
            base.OnPageAppearing();

            // New sources are needed on each appearance because OnPageDisappearing cancels and
            // disposes the previous ones.
            RefreshCancellationSource = new CancellationTokenSource();
            _cachedRefreshCancellationSource = new CancellationTokenSource();
            SelectedItem = default(TItem);

            var refreshData = false;

            // Refreshes only when the shown state no longer matches connectivity. A timed-out or
            // offline-populated page reloads once online, and an online page refreshes when
            // IsOnline reads false; RefreshData then re-reads connectivity and stops if the device
            // is still offline. Any other state, such as Loading, triggers nothing here.
            switch (PageState)
            {
                case PageState.Timeout:
                case PageState.OfflinePopulated:
                    refreshData = IsOnline;
                    break;
                case PageState.Online:
                case PageState.OnlineEmpty:
                    refreshData = !IsOnline;
                    break;
            }
            
                
            if (refreshData)
                RefreshData();
        }

        public override void OnPageDisappearing()
        {
            base.OnPageDisappearing();

            RefreshCancellationSource?.Cancel();
            RefreshCancellationSource?.Dispose();

            _cachedRefreshCancellationSource?.Cancel();
            _cachedRefreshCancellationSource?.Dispose();
        }
        
        /// <summary>
        /// The view-model is reached through a weak reference, and a dead or non-list target is
        /// ignored. Coming online reloads from the network, and going offline switches to an
        /// offline page state.
        /// </summary>
        protected override void ConnectivityChanged(WeakReference weakSelf)
        {
            if (!weakSelf.IsAlive)
                return;
            
            base.ConnectivityChanged(weakSelf);

            if (!(weakSelf.Target is BaseListViewModel<TList, TItem> listViewModel))
                return;

            if (listViewModel.IsOnline)
            {
                listViewModel.RefreshData();
                return;
            }

            listViewModel.UpdateOfflinePageState();
        }
        
        /// <summary>
        /// If content was already loaded from the cache, the offline state gets the item count and
        /// whether the last fetch returned a list; otherwise the plain loaded-offline state is
        /// used. Pull-to-refresh is turned off and the spinner cleared in both cases.
        /// </summary>
        private void UpdateOfflinePageState()
        {
            IsPullToRefreshEnabled = false;
            IsRefreshing = false;

            if (HasPopulatedOffline)
                PageStateManager.SetOfflineState(ListItems.Count, HasCacheResult);
            else
                PageStateManager.SetLoadedOfflineState();

            PageState = PageStateManager.PageState;
        }
        
        /// <summary>
        /// Set by LoadListItems to whether the last GetListItems call returned a non-null
        /// collection, from the cache or the network alike.
        /// </summary>
        protected bool HasCacheResult { get; set; }

        public bool HasProperty
        {
            get => _hasProperty;
            set => RaiseAndUpdate(ref _hasProperty, value);
        }

        /// <summary>
        /// This flag and HasPopulatedOnline are set by OnLoadedListItems according to the source
        /// that filled the list, and both are reset at the start of LoadPageData and CachedRefresh.
        /// </summary>
        protected bool HasPopulatedOffline { get; set; }

        protected bool HasPopulatedOnline { get; set; }

        public string NoItemsFoundText
        {
            get => _noItemsFoundText;
            set => RaiseAndUpdate(ref _noItemsFoundText, value);
        }

        public bool ShowRefreshButton
        {
            get => _showRefreshButton;
            set => RaiseAndUpdate(ref _showRefreshButton, value);
        }

        public RangeSupportObservableCollection<TList> ListItems
        {
            get => _listItems;
            set => RaiseAndUpdate(ref _listItems, value);
        }

        public TItem SelectedItem { get; set; }

        public bool IsPullToRefreshEnabled
        {
            get => _isPullToRefreshEnabled;
            set => RaiseAndUpdate(ref _isPullToRefreshEnabled, value);
        }
        
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => RaiseAndUpdate(ref _isRefreshing, value);
        }

        public string ActivityTotal
        {
            get => _activityTotal;
            // A total of "0" is stored as an empty string so the view shows nothing rather than a
            // zero; any other value, null included, is kept as given.
            set
            {
                value = value == "0" ? string.Empty : value;
                RaiseAndUpdate(ref _activityTotal, value);
            }
        }

        protected virtual void OnSelectedItemChanged()
        {
        }

        /// <summary>
        /// Called after every completed load: it records the source and clears IsRefreshing, which
        /// lets RefreshData run again. Overrides that skip the base call leave the refresh guard
        /// set.
        /// </summary>
        protected virtual void OnLoadedListItems(bool fromCache)
        {
            if (fromCache)
                HasPopulatedOffline = true;
            else
                HasPopulatedOnline = true;

           
            IsRefreshing = false;
        }

        protected abstract Task<ICollection<TList>> GetListItems(bool useCache);

        public async Task<ICollection<TList>> LoadListItems(bool fromCache, CancellationToken token)
        {
            // Pull-to-refresh is offered only when online and no cached content is showing.
            IsPullToRefreshEnabled = !HasPopulatedOffline && IsOnline;

            try
            {
                var items = await this.IndicateActivityDuringTask(GetListItems(fromCache));

                HasCacheResult = items != null;

                // Because of the trailing clauses this is true exactly when items is null or
                // empty; the fromCache clause adds no case.
                var viewShouldPresentNoResults =
                    fromCache && items != null && items.Count == 0 || items == null || items.Count == 0;

                // Online, a null or empty result sets the no-results state with its count, e.g. 0,
                // unless the token was cancelled. A cancelled token returns null whatever came
                // back, and the refresh paths read that null as a load to discard.
                if (IsOnline)
                {
                    if (viewShouldPresentNoResults && !token.IsCancellationRequested)
                    {
                        PageStateManager.SetNoResultsState(items?.Count ?? 0);
                        return items;
                    }

                    if (token.IsCancellationRequested)
                        return null;


                    PageStateManager.SetLoadedState();
                }
                else
                {
                    // Offline, the state carries the count and HasCacheResult, and pull-to-refresh
                    // stays off whether or not anything was found.
                    if (viewShouldPresentNoResults)
                    {
                        PageStateManager.SetOfflineState(items?.Count ?? 0, HasCacheResult);
                        IsPullToRefreshEnabled = false;
                        return items;
                    }

                    PageStateManager.SetLoadedOfflineState();
                    IsPullToRefreshEnabled = false;
                }

                return items;
            }
            catch (Services.Common.Exceptions.UnsuccessfulRequestException ex)
            {            
                // A failure with a TimeoutException inside sets the timeout state, which
                // OnPageAppearing later uses to reload once online. Other request failures set the
                // error state with the count already listed.
                if (ex.InnerException is TimeoutException)
                {
                    PageStateManager.SetTimeoutState();

                    var properties = new Dictionary<string, string>
                    {
                        {"location", ex.Message},
                        {"error", "Timeout: " + ex.InnerException?.Message}
                    };

                    Logger.Error(ex.InnerException);
                    EventTracker.TrackException(ex.InnerException, EventAreaTypes.API, "BaseListViewModel.Logout", ex.InnerException.Message, properties);

                }
                else
                {
                    var itemsCount = ListItems?.Count ?? 0;
                    PageStateManager.SetErrorState(itemsCount);
                    Logger.Error(ex.InnerException);
                    ErrorHandler.HandleUnexpectedError(ex.InnerException, "");
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged, reported and shown as the error state with the
                // current count.
                Logger.Error(ex);
                ErrorHandler.HandleUnexpectedError(ex, "");
                PageStateManager.SetErrorState(ListItems.Count);
            }
            finally
            {
                // Runs after success, cancellation and failure alike, so PageState always mirrors
                // the manager once a load ends.
                PageState = PageStateManager.PageState;
            }

            // Reached only after a caught exception. Failures yield an empty list rather than
            // null, so callers treat them as an empty result, not a cancellation.
            return new List<TList>();
        }

        protected override async Task<bool> LoadPageData()
        {
            // Clears the list and both populated flags before choosing a source, so the offline
            // and online paths start from an empty screen.
            ListItems = new RangeSupportObservableCollection<TList>();
            PageStateManager.SetLoadingState();
            HasPopulatedOffline = false;
            HasPopulatedOnline = false;

            // Offline, the cache is awaited directly and the data is marked as cache-populated; a
            // null result leaves an empty list.
            if (!ServiceGlobals.IsInternetConnected())
            {
                IsRefreshing = true;
                var items = await LoadListItems(true, RefreshCancellationSource.Token);
                ListItems = items == null ? new RangeSupportObservableCollection<TList>() : new RangeSupportObservableCollection<TList>(items);
                OnLoadedListItems(true);
            }
            else
            {
                // Must be false here, because RefreshData returns without loading while
                // IsRefreshing is true.
                IsRefreshing = false;
                RefreshData();
            }
            return true;
        }

        /// <summary>
        /// Reloads on a background task, trying the cache first and the network second.
        /// </summary>
        protected void CachedRefresh()
        {
            try
            {
                // An in-flight refresh is cancelled and its source replaced, so that run finds its
                // captured token cancelled once its load returns.
                if (IsRefreshing)
                {
                    if (RefreshCancellationSource.Token.CanBeCanceled
                        && !RefreshCancellationSource.IsCancellationRequested)
                    {
                        RefreshCancellationSource.Cancel();
                        RefreshCancellationSource = new CancellationTokenSource();
                    }
                }

                IsRefreshing = true;
                PageState = PageState.Loading;
                HasPopulatedOffline = false;
                HasPopulatedOnline = false;


                if (_cachedRefreshCancellationSource.Token.CanBeCanceled
                    && !_cachedRefreshCancellationSource.IsCancellationRequested)
                {
                    _cachedRefreshCancellationSource.Cancel();
                }

                _cachedRefreshCancellationSource = new CancellationTokenSource();
                // Captured now so a later replacement of RefreshCancellationSource does not affect
                // this run.
                var refreshToken = RefreshCancellationSource.Token;


                Task.Run(async () =>
                {
                    // A null cache result falls back to a network load; if that is null too, the
                    // list is emptied and shown as no results.
                    var newItems = await LoadListItems(true, refreshToken);

                    if (newItems == null)
                    {
                        newItems = await LoadListItems(false, refreshToken);

                        if (newItems == null)
                        {
                            ListItems = new RangeSupportObservableCollection<TList>();
                            OnLoadedListItems(false);
                            PageStateManager.SetNoResultsState(0);
                            return;
                        }

                        OnLoadedListItems(false);
                    }
                    else
                    {
                        OnLoadedListItems(true);
                    }

                    ListItems = new RangeSupportObservableCollection<TList>(newItems);

                    // The manager's state is set again from the final list: the loaded state with
                    // any items, the no-results state with none.
                    if (newItems.Count > 0)
                    {
                        PageStateManager.SetLoadedState();
                    }
                    else
                    {
                        PageStateManager.SetNoResultsState(0);
                    }
                }, _cachedRefreshCancellationSource.Token).HandleFault("CachedRefresh");
            }
            catch (Exception e)
            {
                ErrorHandler.HandleUnexpectedError(e);
            }
        }

        /// <summary>
        /// Does nothing while a refresh is running or when the device is offline; in the offline
        /// case IsOnline is still updated first.
        /// </summary>
        protected override void RefreshData()
        {
            if (IsRefreshing)
                return;

            IsOnline = ServiceGlobals.IsInternetConnected();

            if (!IsOnline)
                return;

            // Each run gets its own source, so CachedRefresh and OnPageDisappearing can cancel
            // exactly this run through the captured token.
            RefreshCancellationSource = new CancellationTokenSource();
            var refreshToken = RefreshCancellationSource.Token;

            try
            {
                IsRefreshing = true;
                PageState = PageState.Loading;

                Task.Run(async () =>
                {
                    var newItems = await LoadListItems(false, refreshToken);

                    // The bound collection is replaced only when the contents changed, so an
                    // unchanged result leaves it in place. A cancelled run, whether or not the
                    // data changed, shows no results and still calls OnLoadedListItems so that
                    // IsRefreshing is cleared.
                    if (ListRequiresUpdate(newItems))
                    {
                        var items = new RangeSupportObservableCollection<TList>(newItems);

                        if (refreshToken.IsCancellationRequested)
                        {
                            PageStateManager.SetNoResultsState(0);
                            OnLoadedListItems(false);
                            return;
                        }

                        ListItems = items;
                    }
                    else if (refreshToken.IsCancellationRequested)
                    {
                        PageStateManager.SetNoResultsState(0);
                        OnLoadedListItems(false);
                        return;
                    }

                    OnLoadedListItems(false);
                }, refreshToken)
                    .HandleFault("RefreshData");
            }
            catch (Exception e)
            {
                ErrorHandler.HandleUnexpectedError(e);
            }
        }

        /// <summary>
        /// Null means there is nothing to apply. Different counts, e.g. 3 shown and 5 fetched, or
        /// both lists empty, count as an update. Equal non-zero counts fall back to comparing both
        /// lists serialized as JSON with local date handling, after turning ".0000" into ".0", so
        /// text such as 12:00:00.0000 and 12:00:00.0 compares equal.
        /// </summary>
        protected bool ListRequiresUpdate(ICollection<TList> items)
        {
            if (items == null)
                return false;

            var newItemsCount = items.Count;
            var currentItemsCount = ListItems?.Count ?? 0;

            var countMismatch = newItemsCount != currentItemsCount;
            var bothEmpty = newItemsCount == 0 && currentItemsCount == 0;

            if (countMismatch || bothEmpty)
                return true;

            var setting = new JsonSerializerSettings {DateTimeZoneHandling = DateTimeZoneHandling.Local};

            var currentItems = JsonConvert.SerializeObject(ListItems, setting)?.Replace(".0000", ".0");
            var newItems = JsonConvert.SerializeObject(items, setting)?.Replace(".0000", ".0");

            return currentItems != newItems;
        }
    }
}
