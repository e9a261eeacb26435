/*
 * Abstract base for list screens. It holds the list items, the selected item and a refresh command
 * that can only run while connected. Connectivity changes, page reappearance and search exceptions
 * are all turned into a PageState: IPageStateManager is told what happened, and PageState is then
 * copied from the manager. Subclasses supply RefreshData and react to selection through
 * OnSelectedItemChanged, while the HasCacheResult and HasPopulated flags they set decide which
 * offline state is chosen.
 */
using System;
using System.Linq;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Shared.Common.Managers.Interfaces;
using Dranono.Mobile.Shared.Common.ViewModels.Interfaces;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public abstract class BasedPagedListViewModel<TList,TItem> : BaseViewModel, IListViewModel<TList, TItem>
    {
        private bool _hasProperty;
        protected readonly IPageStateManager PageStateManager;
        private bool _isRefreshing;
        private string _noItemsFoundText = "No listings match your search criteria";
        private bool _isPullToRefreshEnabled = true;
        private RangeSupportObservableCollection<TList> _listItems = new RangeSupportObservableCollection<TList>();

        public TItem SelectedItem { get; set; }
        protected bool HasCacheResult { get; set; }
        protected bool HasPopulatedOffline { get; set; }
        protected bool HasPopulatedOnline { get; set; }

        public bool HasProperty { get => _hasProperty; set => RaiseAndUpdate(ref _hasProperty, value); }
        public string NoItemsFoundText { get => _noItemsFoundText; set => RaiseAndUpdate(ref _noItemsFoundText, value); }
        public bool IsPullToRefreshEnabled { get => _isPullToRefreshEnabled; set => RaiseAndUpdate(ref _isPullToRefreshEnabled, value); }
        public bool IsRefreshing { get => _isRefreshing; set => RaiseAndUpdate(ref _isRefreshing, value); }
        public RangeSupportObservableCollection<TList> ListItems { get => _listItems; set => RaiseAndUpdate(ref _listItems, value); }

        public BasedPagedListViewModel()
        {
            PageStateManager = IoC.Container.TryGet<IPageStateManager>();

            // The refresh command is wrapped by RateLimitCommandWrapper, and its can-execute check
            // is the current internet connection.
            RefreshDataCommand = RateLimitCommandWrapper.Create(OnRefreshListData, CanExecuteRefreshDataCommand);
        }

        public void SelectItem(TItem item)
        {
            // Selecting the item that is already selected returns early, with no notification. A
            // null always goes through and fires OnSelectedItemChanged.
            if (item != null)
                if (item.Equals(SelectedItem))
                    return;

            SelectedItem = item;
            OnSelectedItemChanged();
        }

        private bool CanExecuteRefreshDataCommand() => ServiceGlobals.IsInternetConnected();

        private void OnRefreshListData()
        {
            //Suppresses multiple refresh commands being called initialising the 
            //loading message twice due to changes to the command being revaluated
            if(IsRefreshing)
                return;
            
            // Set before RefreshData so that a second invocation returns at the guard above.
            // UpdateOfflinePageState sets it back to false.
            IsRefreshing = true;

            PageState = PageState.Results;
            RefreshData();
        }

        protected virtual void OnSelectedItemChanged()
        {
        }

        public override void OnPageAppearing()
        {
            base.OnPageAppearing();
            // Resetting the field directly skips SelectItem, so OnSelectedItemChanged does not
            // fire and the same item can be tapped again.
            SelectedItem = default(TItem);

            var shouldRefreshResults = false;

            // A failed state is retried only when the connection now matches the mode that failed.
            // For example, ErrorOnline with the device online refreshes, while ErrorOffline with
            // the device online does not. Any other state does not refresh.
            switch (PageState)
            {
                case PageState.TimeoutOnline:
                case PageState.ErrorOnline:
                    shouldRefreshResults = IsOnline;
                    break;

                case PageState.TimeoutOffline:
                case PageState.ErrorOffline:
                    shouldRefreshResults = !IsOnline;
                    break;

                default:
                    break;
            }

            if (shouldRefreshResults)
                RefreshData();
        }

        protected override void ConnectivityChanged(WeakReference weakSelf)
        {
            // The handler receives a weak reference, so it does nothing once the view model has
            // been collected. Target is still null-checked below in case it was collected after
            // this check.
            if (!weakSelf.IsAlive)
                return;

            base.ConnectivityChanged(weakSelf);

            var context = (BasedPagedListViewModel<TList,TItem>)weakSelf.Target;
            if (context == null)
                return;

            // Going online turns pull-to-refresh back on and reloads. Going offline disables it
            // and picks an offline state instead.
            if (context.IsOnline)
            {
                context.IsPullToRefreshEnabled = true;
                context.RefreshData();
            }
            else
                context.UpdateOfflinePageState();
        }

        private void UpdateOfflinePageState()
        {
            IsPullToRefreshEnabled = false;
            IsRefreshing = false;

            // An offline state that already has data passes its item count and cache flag to the
            // manager; without data, the manager gets the plain loaded-offline state.
            if(HasPopulatedOffline)
                PageStateManager.SetOfflineState(ListItems.Count, HasCacheResult);
            else
                PageStateManager.SetLoadedOfflineState();

            PageState = PageStateManager.PageState;
        }

        /// <summary>
        /// Maps an exception to a page state. An UnsuccessfulRequestException wrapping a
        /// TimeoutException gives the timeout state. One wrapping a SimpleHttpRequestException
        /// gives the invalid-query state and the adjust-criteria text. Anything else gives the
        /// error state, using the current item count.
        /// </summary>
        protected void HandleSearchResultsException(Exception exception)
        {
            if (exception is Services.Common.Exceptions.UnsuccessfulRequestException unsuccessfulRequestException)
            {
                if (unsuccessfulRequestException.InnerException is TimeoutException timeoutException)
                {
                    PageStateManager.SetTimeoutState();
                    ErrorHandler.HandleServiceException(timeoutException);
                }
                else if (unsuccessfulRequestException.InnerException is SimpleHttpRequestException simpleHttpRequestException)
                {
                    NoItemsFoundText = AppResources.PropertySearch_AdjustCriteria;
                    PageStateManager.SetInvalidQueryState();
                    ErrorHandler.HandleServiceException(simpleHttpRequestException, AppResources.PropertySearch_AdjustCriteria);
                }
                else
                {
                    PageStateManager.SetErrorState(ListItems.Count);
                    // Reports the inner exception when there is one, and otherwise the wrapper.
                    ErrorHandler.HandleServiceException(unsuccessfulRequestException?.InnerException ?? unsuccessfulRequestException);
                }
            }
            else
            {
                PageStateManager.SetErrorState(ListItems.Count);
                ErrorHandler.HandleServiceException(exception);
            }

            PageState = PageStateManager.PageState;
        }
    }
}
