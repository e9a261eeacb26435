/*
 * Loads the feedback the user has left, one page at a time, into a single flat list in which a
 * property header item comes before each run of feedback for the same property. Initialize
 * subscribes to the refresh message, creates an empty collection, fetches the first page and then
 * shows either the list or the placeholder. LoadMoreDataCommand fetches the next page only if the
 * last response said more pages exist. A refresh message resets the collection and page counter
 * and reloads from page one. All paths share _pageNumber, _hasMorePages and the Feedback
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class FeedbackGivenViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Number of items requested per page.
        /// </summary>
        private const int PageSize = 20;
        private readonly IFeedbackService _feedbackService;
        private readonly ITaskRunner _taskRunner;
        /// <summary>
        /// Last page requested; starts at 0, so the first fetch asks for page 1, and a refresh sets
        /// it back to 0.
        /// </summary>
        private int _pageNumber;
        /// <summary>
        /// Set only from the last successful response, so paging stops after a failed fetch until a
        /// refresh.
        /// </summary>
        private bool _hasMorePages;
        private IList<BaseFeedbackItemViewModel> _feedback;
        private bool _showFeedbackGivenList;
        private bool _showFeedbackPlaceHolder;

        public IList<BaseFeedbackItemViewModel> Feedback
        {
            get => _feedback;
            set => RaiseAndUpdate(ref _feedback, value);
        }

        public bool ShowFeedbackGivenList
        {
            get => _showFeedbackGivenList;
            set => RaiseAndUpdate(ref _showFeedbackGivenList, value);
        }

        public bool ShowFeedbackPlaceHolder
        {
            get => _showFeedbackPlaceHolder; 
            set => RaiseAndUpdate(ref _showFeedbackPlaceHolder, value);
        }

        public IMvxAsyncCommand LoadMoreDataCommand => new MvxAsyncCommand(LoadMoreData);

        public FeedbackGivenViewModel(IFeedbackService feedbackService,
            ITaskRunner taskRunner)
        {
            _feedbackService = feedbackService;
            _taskRunner = taskRunner;
        }

        public override async Task Initialize()
        {
            try
            {
                SubscribeToMessages();
                IsBusy = true;
                ShowFeedbackGivenList = true;
                // The collection must exist before GetFeedback runs, because that method reads and
                // appends to it.
                Feedback = new ObservableCollection<BaseFeedbackItemViewModel>();
                await GetFeedback();
                // Shows the list when at least one item loaded, otherwise the placeholder.
                ShowFeedbackGivenList = Feedback.Any();
                ShowFeedbackPlaceHolder = !Feedback.Any();
            }
            catch (Exception ex)
            {
                _messageDialog.ErrorAlert("Could not get feedback details, please try again");
                _eventTrackerService.TrackException(ex, EventAreaTypes.Feedback, "FeedbackGivenViewModel.Initialize", null, AppGlobals.ToDictionary(true));
            }
            finally
            {
                IsBusy = false;
                _messageDialog.HideLoadingDialog();
            }
        }

        private async Task GetFeedback()
        {
            try
            {                
                IsBusy = true;
                // Cleared before the request so a failed or throwing call leaves paging switched
                // off.
                _hasMorePages = false;
                // The counter advances before the call, so a failed page is not requested again by
                // LoadMoreData.
                _pageNumber++;

                var response = await _feedbackService.GetFeedbackLeft(AppGatewayOptionsHelper.UserTaskJson, _pageNumber, PageSize, "date", false);

                // A missing response, missing content or unsuccessful status shows an alert and
                // adds nothing.
                if (response == null || response.Content == null || !response.IsSuccessStatusCode)
                {
                    if(response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.StayingInTouch,
                            "FeedbackMyPropertyViewModel.Initialize", "Response", AppGlobals.ToDictionary(true));
                    }
                    _messageDialog.ErrorAlert("Could not get feedback details, please try again");
                    return;
                }
                
                _hasMorePages = !response.Content.PagingMetaData.IsLastPage;
                foreach (var item in response.Content.Feedback)
                {
                    // Adds a header only when the property changes: ids 5, 5, 7 give header 5,
                    // item, item, header 7, item; a page that begins with the last shown property
                    // adds no new header.
                    if (!Feedback.Any() || Feedback.Last().Property.Id != item.Property.Id)
                        Feedback.Add(new PropertyDetailsItemViewModel(_navigationService, item.Property));
                    
                    Feedback.Add(new FeedbackGivenItemViewModel(item));
                }
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.StayingInTouch, "FeedbackMyPropertyViewModel.Initialize", null, AppGlobals.ToDictionary(true));
            }
            finally
            {
                IsBusy = false;
            }     
        }

        private async Task LoadMoreData()
        {
            // Ignores the command when the last response was the final page or a fetch failed.
            if (!_hasMorePages) return;
            await GetFeedback();
        }

        private void SubscribeToMessages()
        {
            _appMessagingCenter.SubscribeToRefreshFeedbackMessage(this, x => RefreshFeedback());
        }

        private void RefreshFeedback()
        {
            // Assigns a new collection through the setter rather than clearing the old one, then
            // restarts paging.
            Feedback = new ObservableCollection<BaseFeedbackItemViewModel>();
            _pageNumber = 0;
            // The reload and visibility updates are queued on the main thread through the task
            // runner.
            _taskRunner.BeginInvokeOnMainThread(async () =>
            {
                await GetFeedback();
                ShowFeedbackGivenList = Feedback.Any();
                ShowFeedbackPlaceHolder = !Feedback.Any();
            });
        }
    }
}
