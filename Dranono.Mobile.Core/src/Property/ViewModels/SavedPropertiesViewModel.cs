/*
 * Shows tracked properties as a list that loads page by page using a cursor. Shimmer placeholder
 * rows appear during a fresh load, and an empty state appears when nothing comes back. RefreshData
 * resets the cursor and paging flags, shows the placeholders and loads the first page; LoadData
 * then adds later pages by sending the last edge's cursor back to the GraphQL service. Changes to
 * Items and the empty-state flag are dispatched to the main thread through the task runner. A
 * messenger subscription made in ViewCreated reloads the list on request, and each item's save
 * action toggles tracking through the same service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Services.Extensions;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Queries;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    [LoginRequired]
    public class SavedPropertiesViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Shown for load failures and for save or remove calls that return errors.
        /// </summary>
        private const string ErrorMessage = "Unable to load saved properties, please try again";

        private readonly IPropertyTrackGraphQLService _propertyTrackGraphQLService;
        private readonly ITaskRunner _taskRunner;

        /// <summary>
        /// Holds the cursor of the last edge of the previous page, or null before the first page;
        /// it is sent with the next request so the service returns the page after it.
        /// </summary>
        private string _lastCursor;
        /// <summary>
        /// This flag also acts as the in-flight guard. LoadData clears it before requesting and
        /// sets it from the page info only on success, so a call made during a request, or after a
        /// failed one, returns at once until RefreshData sets it back to true.
        /// </summary>
        private bool _hasNextPage = true;

        private bool _showEmptyState;

        public bool ShowEmptyState
        {
            get => _showEmptyState;
            set => RaiseAndUpdate(ref _showEmptyState, value);
        }

        /// <summary>
        /// Items is a plain List and raises no collection events of its own, so each change builds
        /// a new list and assigns it through the setter.
        /// </summary>
        private List<SavedPropertyItemViewModel> _items = new List<SavedPropertyItemViewModel>();

        public List<SavedPropertyItemViewModel> Items
        {
            get => _items;
            set => RaiseAndUpdate(ref _items, value);
        }

        public IMvxAsyncCommand<SavedPropertyItemViewModel> ItemSelectedCommand =>
          new MvxAsyncCommand<SavedPropertyItemViewModel>(NavigateToPropertyDetails);

        public SavedPropertiesViewModel(
            IPropertyTrackGraphQLService propertyTrackGraphQLService,
            ITaskRunner taskRunner
            )
        {
            PageTitle = "Saved properties";
            _propertyTrackGraphQLService = propertyTrackGraphQLService;
            _taskRunner = taskRunner;
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(RefreshData);

        /// <summary>
        /// Resets paging so the next LoadData starts from the first page. Clearing IsInitialised
        /// makes LoadData replace Items instead of adding to it, which drops the shimmer rows.
        /// </summary>
        public async Task RefreshData()
        {
            this._lastCursor = null;
            this._hasNextPage = true;

            IsBusy = false;
            IsInitialised = false;
            DisableLoadingIndicator = true;

            CreateEmptyShimmerItems();

            await LoadData();
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            // The subscription is set up each time the view is created.
            SetupSubscriptions();
        }

        private void SetupSubscriptions()
        {
            void OnRefreshSavedProperties(MvxMessage msg)
            {
                // The refresh task is started and not awaited, so the handler returns at once; the
                // list and empty-state changes inside it are still dispatched to the main thread.
                var t = Task.Run(async () => await RefreshData());
            }

            _appMessagingCenter.SubscribeToRefreshSavedPropertiesMessage(this, OnRefreshSavedProperties);
        }

        public IMvxAsyncCommand LoadDataCommand => new MvxAsyncCommand(LoadData);

        private async Task LoadData()
        {
            // Returns without a request when no further page is known or a load is already running
            // (see _hasNextPage).
            if (!_hasNextPage && IsBusy || !_hasNextPage)
            {
                return;
            }

            try
            {
                IsBusy = true;
                IsLoadingMore = true;

                _hasNextPage = false;

                _taskRunner.BeginInvokeOnMainThread(() => ShowEmptyState = false);

                var response = await _propertyTrackGraphQLService.GetTrackedProperties(TrackedPropertiesResponseModel.PropertyTrackType.PropertyTracked, _lastCursor);

                // An error response ends the load and leaves _hasNextPage false, so paging stays
                // stopped; the finally block still runs.
                if (response.HasErrors())
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Properties,
                            $"{nameof(SavedPropertiesViewModel)}.{nameof(LoadData)}", "Response", AppGlobals.ToDictionary(true));
                    }

                    _messageDialog.ErrorAlert(ErrorMessage);
                    return;
                }

                var savedProperties = new List<SavedPropertyItemViewModel>();
                // After a refresh IsInitialised is false, so the new list starts empty and the
                // shimmer rows are dropped. For later pages it starts as a copy of the current
                // Items: 10 loaded items plus a page of 10 give a new list of 20.
                if (IsInitialised)
                {
                    savedProperties.AddRange(this.Items);
                }

                foreach (SavedPropertyModel propertyTracking in response.Content.Data.MapToTrackedPropertiesList())
                {
                    // Every loaded item starts as saved, and its save action calls
                    // ToggleSaveProperty in this view model.
                    var item = new SavedPropertyItemViewModel(propertyTracking) { SavePropertyAction = ToggleSaveProperty, IsSaved = true };
                    savedProperties.Add(item);
                }

                // Paging state is updated only after a response without errors. If Edges is empty,
                // LastOrDefault returns null and the cursor becomes null.
                _hasNextPage = response.Content.Data.User.TrackedProperties.PageInfo.HasNextPage;

                _lastCursor = response.Content.Data.User.TrackedProperties.Edges.LastOrDefault()?.Cursor;

                _taskRunner.BeginInvokeOnMainThread(() =>
                {
                    // This branch depends on the list built for this load, not on the current
                    // Items, so shimmer rows do not affect it.
                    if (savedProperties.Count > 0)
                    {
                        Items = savedProperties;
                        ShowEmptyState = false;
                    }
                    else
                    {
                        Items = savedProperties;
                        ShowEmptyState = true;
                    }
                });
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Properties, $"{nameof(SavedPropertiesViewModel)}.{nameof(LoadData)}", "Response", AppGlobals.ToDictionary(true));
                _messageDialog.ErrorAlert(ErrorMessage);
            }
            finally
            {
                // Runs after success, an error response or an exception. The empty state is worked
                // out again from whatever Items holds when this dispatched action runs.
                _taskRunner.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    ShowEmptyState = !Items.Any();
                    IsInitialised = true;
                    IsLoadingMore = false;
                });
            }
        }

        /// <summary>
        /// The pattern match reads Id only when the item and its Property exist and Id holds an
        /// int; any other item opens nothing.
        /// </summary>
        private async Task NavigateToPropertyDetails(SavedPropertyItemViewModel savedProperty)
        {
            if (savedProperty?.Property?.Id is int propertyId)
            {
                var parameters = new Dictionary<string, object>
                {
                    { nameof(PropertyDetailsViewModel.PropertyId), savedProperty.Property.Id }
                };

                _eventTrackerService.TrackEvent("SavedProperties_PropertyAdvertOpened");

                await _navigationService.Navigate<PropertyDetailsViewModel>(parameters);
            }
        }

        /// <summary>
        /// IsSaved is flipped once the awaited call returns, whatever its outcome, because both
        /// helpers handle their own failures and do not throw.
        /// </summary>
        private async Task ToggleSaveProperty(SavedPropertyItemViewModel item)
        {
            if (item == null) return;

            if (item.IsSaved)
            {
                await RemoveProperty(item);
                item.IsSaved = false;
            }
            else
            {
                await SaveProperty(item);
                item.IsSaved = true;
            }
        }

        /// <summary>
        /// Sends the item's track type and property id. An error response is tracked and shown as
        /// an alert, while a thrown exception is only tracked.
        /// </summary>
        private async Task SaveProperty(SavedPropertyItemViewModel item)
        {
            if (item == null)
            {
                return;
            }

            try
            {
                var response = await _propertyTrackGraphQLService.SaveProperty(item.TrackType, item.Property.Id);

                if (response.HasErrors())
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Properties,
                            $"{nameof(SavedPropertiesViewModel)}.{nameof(ToggleSaveProperty)}", "Response", AppGlobals.ToDictionary(true));
                    }

                    _messageDialog.ErrorAlert(ErrorMessage);
                    return;
                }
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Properties, $"{nameof(SavedPropertiesViewModel)}.{nameof(ToggleSaveProperty)}", "Response", AppGlobals.ToDictionary(true));
            }
        }

        /// <summary>
        /// The removal event is tracked before the request, so it is counted even when the removal
        /// fails. Failures are handled as in SaveProperty, under the ToggleSaveProperty label.
        /// </summary>
        private async Task RemoveProperty(SavedPropertyItemViewModel item)
        {
            if (item == null)
            {
                return;
            }

            try
            {
                _eventTrackerService.TrackEvent("SavedProperties_PropertyRemoved");

                var response = await _propertyTrackGraphQLService.RemoveProperty(item.TrackType, item.Property.Id);

                if (response.HasErrors())
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Properties,
                            $"{nameof(SavedPropertiesViewModel)}.{nameof(ToggleSaveProperty)}", "Response", AppGlobals.ToDictionary(true));
                    }

                    _messageDialog.ErrorAlert(ErrorMessage);
                    return;
                }
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Properties, $"{nameof(SavedPropertiesViewModel)}.{nameof(ToggleSaveProperty)}", "Response", AppGlobals.ToDictionary(true));
            }
        }

        public IMvxAsyncCommand NavigateToPropertySearchCommand => new MvxAsyncCommand(NavigateToPropertySearch);

        private async Task NavigateToPropertySearch()
        {
            // Tracked before navigation is awaited, so the event is recorded even if navigation
            // fails.
            _eventTrackerService.TrackEvent("SavedProperties_NoPropertiesSearchProperties");

            await _navigationService.Navigate<PropertySearchViewModel>();
        }

        /// <summary>
        /// Five placeholder items with ShowShimmer set fill the list while the first page loads.
        /// LoadData replaces them rather than adding to them, because RefreshData clears
        /// IsInitialised before calling it.
        /// </summary>
        private void CreateEmptyShimmerItems()
        {
            var emptyShimmerItems = new List<SavedPropertyItemViewModel>
            {
                new SavedPropertyItemViewModel
                {
                    ShowShimmer = true,
                },
                new SavedPropertyItemViewModel
                {
                    ShowShimmer = true,
                },
                new SavedPropertyItemViewModel
                {
                    ShowShimmer = true,
                },
                new SavedPropertyItemViewModel
                {
                    ShowShimmer = true,
                },
                new SavedPropertyItemViewModel
                {
                    ShowShimmer = true,
                }

            };

            _taskRunner.BeginInvokeOnMainThread(() => Items = emptyShimmerItems);

        }
    }
}
