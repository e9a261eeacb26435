/*
 * Drives a paged appointments list. Subclasses supply the query, and this base handles loading,
 * refresh, the empty state, date headers and opening an item when it is tapped. ViewCreated
 * registers messenger subscriptions that only mark the list as stale. ViewAppeared then calls
 * RefreshData, which clears the list and cursor before LoadData fetches a page. LoadData appends
 * items and stores the cursor and total count; whatever the outcome, it then recomputes date
 * headers and the empty state. ViewDestroy purges the subscriptions, so it must stay paired with
 * ViewCreated.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.GraphQL;
using Refit;
using static Dranono.Mobile.Shared.AppGlobals;
using MvvmCross.Plugin.Messenger;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public abstract class AppointmentsBaseViewModel : NativeBaseViewModel
    {
        protected readonly IAppointmentsService _appointmentsService;
        private readonly IValuationNavigator _valuationNavigator;
        private readonly IViewingNavigator _viewingNavigator;

        public IMvxAsyncCommand LoadDataCommand => new MvxAsyncCommand(LoadData);

        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(RefreshData);
        public IMvxAsyncCommand<AppointmentsListItemViewModel> ItemSelectedCommand => 
            new MvxAsyncCommand<AppointmentsListItemViewModel>(ItemSelected);
        
        /// <summary>
        /// Gates LoadData: it is cleared when a request starts, set from HasNextPage on success,
        /// and reset to true only by RefreshData.
        /// </summary>
        private bool _canLoadMoreData = true;
        /// <summary>
        /// Holds the last edge's cursor from the previous page and is empty before the first page;
        /// it is protected so a subclass's GetAppointments can read it for paging.
        /// </summary>
        protected string _cursor = "";
        private bool _showEmptyState;
        /// <summary>
        /// Starts true so the first appearance loads data; the messenger handlers set it again.
        /// </summary>
        private bool _refreshRequired = true;
        private string _badgeCount = "";
        
        /// <summary>
        /// Returns one page of appointments; LoadData reads Edges, PageInfo.HasNextPage and
        /// TotalCount from the result.
        /// </summary>
        protected abstract Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetAppointments();
        /// <summary>
        /// Event names tracked when a valuation or a viewing is opened, supplied per subclass.
        /// </summary>
        protected abstract string OpenValEventName { get; }
        protected abstract string OpenViewingEventName { get; }

        private readonly ObservableCollection<AppointmentsListItemViewModel> _appointments = new ObservableCollection<AppointmentsListItemViewModel>();
        
        protected AppointmentsBaseViewModel(IAppointmentsService appointmentsService, IValuationNavigator valuationNavigator, IViewingNavigator viewingNavigator)
        {
            _appointmentsService = appointmentsService;
            _valuationNavigator = valuationNavigator;
            _viewingNavigator = viewingNavigator;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            
            SetupSubscriptions();
        }

        private void SetupSubscriptions()
        {
            // The handler only flags the list as stale rather than reloading, so however many
            // messages arrive, one reload happens on the next ViewAppeared.
            Action<MvxMessage> refreshAction = (msg) =>
            {
                _refreshRequired = true;
            };
            
            _appMessagingCenter.SubscribeToUpcomingValuationsUpdatedMessage(this, refreshAction);
            _appMessagingCenter.SubscribeToRefreshViewingsMessage(this, refreshAction);
            _appMessagingCenter.SubscribeToViewingAcceptedMessage(this, refreshAction);
            _appMessagingCenter.SubscribeToViewingCancelledMessage(this, refreshAction);
            _appMessagingCenter.SubscribeToViewingRescheduledMessage(this, refreshAction);
            _appMessagingCenter.SubscribeToViewingAttendanceUpdatedMessage(this, refreshAction);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            
            if (_refreshRequired)
            {
                // Started on the calling thread without awaiting, so ViewAppeared returns before the
                // load finishes; a failure outside LoadData's own catch is logged.
                RefreshData().ContinueWith(t =>
                {
                    _logger.Error(t.Exception, "Error refreshing appointments");
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        public async Task RefreshData()
        {
            // Cleared before the load starts, so a message that arrives during the load sets it
            // again and the next appearance reloads.
            _refreshRequired = false;
            
            Appointments.Clear();
            // Resetting the flag and cursor makes LoadData fetch from the first page, even if the
            // previous load failed or had reached the last page.
            _canLoadMoreData = true;
            _cursor = "";
            
            await LoadData();
        }

        private async Task LoadData()
        {
            // Returns early once the last page is reached, while a request is in flight, or after
            // a failed load, until RefreshData resets the flag.
            if (!_canLoadMoreData)
            {
                return;
            }

            try
            {
                IsLoadingMore = true;

                // Cleared before the await so a second call during the request returns
                // immediately; it stays false if the request errors or throws.
                _canLoadMoreData = false;
                
                var appointmentsApiResponse = await GetAppointments();

                if (appointmentsApiResponse.HasErrors())
                {
                    if (appointmentsApiResponse?.Error != null)
                    {
                        _eventTrackerService.TrackException(appointmentsApiResponse.Error, EventAreaTypes.page, $"{nameof(AppointmentsBaseViewModel)}.{nameof(LoadData)}", 
                            "Response", ToDictionary(true));
                    }
                    _messageDialog.ErrorAlert("Could not get appointments, please try again");
                    return;
                }
  
                // Items are appended, so later pages extend the list that RefreshData cleared.
                foreach (var node in appointmentsApiResponse.Content.Data.User.Appointments.Edges)
                {
                    Appointments.Add(new AppointmentsListItemViewModel(node.Node, AuthenticationHelper.LoggedInUser.Id));
                }

                _canLoadMoreData = appointmentsApiResponse.Content.Data.User.Appointments.PageInfo.HasNextPage;
                // The last edge's cursor becomes the start of the next page; a page with no edges
                // leaves it null.
                _cursor = appointmentsApiResponse.Content.Data.User.Appointments.Edges.LastOrDefault()?.Cursor;

                // Shows the server's total, not the number loaded; for example, 42 even when only
                // 20 items are in the list.
                BadgeCount = appointmentsApiResponse.Content.Data.User.Appointments.TotalCount.ToString();
            }
            catch (Exception exception)
            {
                _messageDialog.ErrorAlert("Could not get appointments, please try again");
                _eventTrackerService.TrackException(exception, EventAreaTypes.page, $"{nameof(AppointmentsBaseViewModel)}.{nameof(LoadData)}", 
                    null, ToDictionary(true));
            }
            finally
            {
                // Runs on every path, including the early return on errors, so the headers and
                // empty state match whatever the list holds.
                SetItemFlags();
                ShowEmptyState = !Appointments.Any();
                IsLoadingMore = false;
                IsInitialising = false;
            }
        }
        
        private void SetItemFlags()
        {
            // Starting from DateTime.MinValue gives the first item a header. After that, a header
            // appears only where the day differs from the item before. Items at 10:00 and 14:00 on
            // one day and 09:00 the next get true, false, true. This relies on the list staying in
            // date order.
            var prevDate = DateTime.MinValue;
            foreach (var item in Appointments)
            {
                item.ShowDateHeader = prevDate.Date != item.Date.Date;
                prevDate = item.Date.Date;
            }
        }

        private async Task ItemSelected(AppointmentsListItemViewModel item)
        {
            try
            {
                IsBusy = true;

                // Any type other than Valuation is opened as a viewing.
                if (item.ItemType == AppointmentType.Valuation)
                {
                    _eventTrackerService.TrackEvent(OpenValEventName);

                    await _valuationNavigator.NavigateToValuation(item);
                }
                else
                {
                    _eventTrackerService.TrackEvent(OpenViewingEventName);

                    await _viewingNavigator.NavigateToViewing(item);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error in navigating to viewing/valuation");

                _messageDialog.ShowToast("Could not show appointment details");
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Drops the subscriptions made in SetupSubscriptions so messages no longer reach this
            // instance.
            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }

        public bool ShowEmptyState
        {
            get => _showEmptyState;
            set => RaiseAndUpdate(ref _showEmptyState, value);
        }

        public string BadgeCount
        {
            get => _badgeCount;
            set => RaiseAndUpdate(ref _badgeCount, value);
        }
        
        /// <summary>
        /// Exposes the single collection instance, which is cleared and refilled in place and never
        /// replaced.
        /// </summary>
        public ObservableCollection<AppointmentsListItemViewModel> Appointments => _appointments;
    }
}
