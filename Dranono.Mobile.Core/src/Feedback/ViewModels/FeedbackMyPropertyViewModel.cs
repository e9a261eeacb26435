/*
 * Shows the properties returned by the property service and the viewing feedback each one has
 * received, one property at a time and in pages of twenty. Initialize loads the properties, leaves
 * out withdrawn and sale-agreed ones, and picks one to show: InitialPropertyId when it is in the
 * list, else the property of the latest feedback, else the first by address. SelectProperty resets
 * paging and calls GetFeedback, which appends a page to Feedback, updates the summary figures and
 * starts marking unread items as read without waiting. Later pages come through
 * LoadMoreDataCommand and ShowInitialFeedback, which share _pageNumber and _hasMorePages with
 * GetFeedback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications.Data;
using Dranono.Mobile.Services.Feedback.Enums;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared;
using Refit;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class FeedbackMyPropertyViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Number of feedback items requested per page; with 20, page 3 covers items 41 to 60 of
        /// the list.
        /// </summary>
        private const int PageSize = 20;
        private readonly IFeedbackService _feedbackService;
        private readonly IPropertyServiceV3 _propertyService;
        private readonly IWorkFlowStepTypeRulesService _workFlowStepTypeRulesService;
        /// <summary>
        /// Properties the user can pick from, sorted by formatted address and without withdrawn or
        /// sale-agreed ones. GetDefaultPropertyId reads index 0, so it may only run when this list
        /// has entries.
        /// </summary>
        private readonly List<SimplePropertyModel> _properties = new List<SimplePropertyModel>();
        private readonly ITaskRunner _taskRunner;
        private readonly INotificationsController _notificationController;
        /// <summary>
        /// The property whose feedback is shown now. GetFeedback and MessageViewer read its Id, so
        /// both need SelectProperty to have run first.
        /// </summary>
        private SimplePropertyModel _selectedProperty;
        /// <summary>
        /// Last summary returned with a page, kept so FeedbackDetailsCommand can pass it on; a page
        /// without a summary leaves the earlier value in place.
        /// </summary>
        private FeedbackSummaryResponseModel _feedbackSummary;
        
        /// <summary>
        /// Number of the last page requested, 0 before the first. SelectProperty resets it and
        /// GetFeedback increments it before each request, so the first request is for page 1.
        /// </summary>
        private int _pageNumber;
        /// <summary>
        /// True only after a successful response that was not the last page. GetFeedback clears it
        /// before each request, so a failed request stops further loading.
        /// </summary>
        private bool _hasMorePages;
        /// <summary>
        /// Optional starting selections for the property and the feedback item; 0 means none was
        /// given, and both Initialize and ShowInitialFeedback test for 0.
        /// </summary>
        private int _initialPropertyId;
        private int _initialFeedbackId;

        private IList<FeedbackMyPropertyItemViewModel> _feedback;

        // Properties
        private bool _allowPropertySelection;
        private int _propertyId;
        private string _propertyImageUrl;
        private string _address;
        private int _totalFeedbackAwaiting;
        private int _totalFeedbackReceived;
        private int _averagePresentationRating;
        private int _averageSuitabilityRating;
        private int _averagePriceRating;
        
        private bool _hasRecievedFeedback;

        private bool _showPropertyPlaceHolder;
        private bool _showFeedbackPlaceHolder;
        private bool _showPropertyDetails;
        
        /// <summary>
        /// Index in Feedback that the view should scroll to, or -1 while no item has been found;
        /// ShowInitialFeedback searches only while it is still -1.
        /// </summary>
        private int _scrollToItemIndex = -1;

        // Commands
        public IMvxAsyncCommand SelectPropertyCommand => new MvxAsyncCommand(ShowSelectProperty);
        public IMvxAsyncCommand FeedbackDetailsCommand => new MvxAsyncCommand(NavigateToFeedbackDetails);
        public IMvxAsyncCommand<FeedbackMyPropertyItemViewModel> FeedbackItemDetailsCommand => new MvxAsyncCommand<FeedbackMyPropertyItemViewModel>(NavigateToFeedbackItemDetails);
        public IMvxAsyncCommand<FeedbackMyPropertyItemViewModel> MessageViewerCommand => new MvxAsyncCommand<FeedbackMyPropertyItemViewModel>(MessageViewer);
        public IMvxAsyncCommand LoadMoreDataCommand => new MvxAsyncCommand(LoadMoreData);

        public FeedbackMyPropertyViewModel(IPropertyServiceV3 propertyService, IFeedbackService feedbackService, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService, ITaskRunner taskRunner, INotificationsController notificationController)
        {
            _feedbackService = feedbackService;
            _propertyService = propertyService;
            _workFlowStepTypeRulesService = workFlowStepTypeRulesService;
            _taskRunner = taskRunner;
            _notificationController = notificationController;
        }

        /// <summary>
        /// Loads the properties, allows the property picker only when there is more than one, and
        /// shows the requested or default property. Any exception is reported and shown as an
        /// alert, and the finally block then sets the placeholders from whatever was loaded.
        /// </summary>
        public override async Task Initialize()
        {
            try
            {
                IsBusy = true;
                await GetProperties();

                if (_properties.Any())
                {
                    AllowPropertySelection = _properties.Count > 1;

                    // if there are multiple properties and we need to only show feedback for one particular property
                    if (InitialPropertyId != 0 &&
                        _properties.Any(x => x.Id == InitialPropertyId))
                    {
                        await SelectProperty(InitialPropertyId);

                        return;
                    }

                    // Reached when no initial property was given or it is not in the filtered
                    // list, for example because it was withdrawn.
                    var defaultPropertyId = await GetDefaultPropertyId();

                    await SelectProperty(defaultPropertyId);
                }
            }
            catch (Exception e)
            {
                _messageDialog.ErrorAlert("Could not get feedback details, please try again");
                _eventTrackerService.TrackException(e, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.Initialize");
            }
            finally
            {
                // With no properties only the property placeholder shows. Otherwise setting
                // ShowPropertyPlaceHolder to false also turns ShowPropertyDetails on.
                if (!_properties.Any())
                {
                    ShowPropertyPlaceHolder = true;
                }
                else
                {
                    ShowFeedbackPlaceHolder = !Feedback.Any();
                    ShowPropertyPlaceHolder = false;
                }

                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the properties and rebuilds _properties from them. On a failed or empty response
        /// it shows an alert and returns without touching the list, and a null property list also
        /// leaves the list as it was.
        /// </summary>
        private async Task GetProperties()
        {
            var propertyResponse = await _propertyService.GetProperties(AppGatewayOptionsHelper.UserTaskJson);

            if (propertyResponse == null || propertyResponse.Content == null || !propertyResponse.IsSuccessStatusCode)
            {
                if (propertyResponse?.Error != null)
                {
                    _eventTrackerService.TrackException(propertyResponse.Error, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.GetProperties", "Response");
                }

                _messageDialog.ErrorAlert("Could not get property details, please try again");
                
                return;
            }

            if(propertyResponse.Content.Properties == null)
            {
                return;
            }

            _properties.Clear();

            // This ordering fixes both the order in the picker and which property
            // GetDefaultPropertyId falls back to.
            foreach (var property in propertyResponse.Content.Properties.OrderBy(x => x.Address.FormattedAddress))
            {
                // Status is derived from the last completed workflow step, the to-let flag and the
                // publish date. Withdrawn and sale-agreed properties are left out, and every other
                // status is kept.
                var propertyStatus =
                    _workFlowStepTypeRulesService.Status(property.LastActionCompleted, property.IsToLet,
                        property.PublishDate);

                switch (propertyStatus)
                {
                    case PropertyStatus.Withdrawn:
                    case PropertyStatus.SaleAgreed:
                        break;

                    default:
                        _properties.Add(property);
                        break;
                }
            }
        }

        /// <summary>
        /// Picks the property to show first. With one property it is that one. Otherwise it asks
        /// for the latest feedback and uses that item's property if it is in _properties. A failed
        /// response, an exception, an empty feedback list or a property outside the list all fall
        /// back to the first property by address.
        /// </summary>
        private async Task<int> GetDefaultPropertyId()
        {
            var firstPropertyId = _properties[0].Id;

            if (_properties.Count == 1)
            {
                return firstPropertyId;
            }

            try
            {
                var feedbackResponse = await _feedbackService.GetLatestFeedback(AppGatewayOptionsHelper.UserTaskJson);

                if (feedbackResponse == null || feedbackResponse.Content == null || !feedbackResponse.IsSuccessStatusCode)
                {
                    if (feedbackResponse?.Error != null)
                    {
                        _eventTrackerService.TrackException(feedbackResponse.Error, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.GetDefaultPropertyId", "Response");
                    }

                    return firstPropertyId;
                }

                // Only the first item of the latest feedback is checked; if its property was
                // filtered out, later items are not tried.
                if (feedbackResponse.Content.Feedback.Count > 0 &&
                    feedbackResponse.Content.Feedback[0].Property != null &&
                    _properties.Any(x => x.Id == feedbackResponse.Content.Feedback[0].Property.Id))
                {
                    return feedbackResponse.Content.Feedback[0].Property.Id;
                }
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.GetDefaultPropertyId");
            }

            return firstPropertyId;
        }

        /// <summary>
        /// Switches the page to the given property, and an id not in _properties changes nothing.
        /// Otherwise Feedback becomes a new empty collection, paging restarts, and the property
        /// card is filled. The first page is then loaded before the placeholder is set and the
        /// initial feedback item is looked for.
        /// </summary>
        private async Task SelectProperty(int propertyId)
        {
            var selectedProperty = _properties.FirstOrDefault(x => x.Id == propertyId);

            if (selectedProperty != null)
            {
                Feedback = new ObservableCollection<FeedbackMyPropertyItemViewModel>();

                _pageNumber = 0;
                _hasMorePages = false;

                _selectedProperty = selectedProperty;

                // show place holder is set to false initially so the page layout spinner
                // does not appear for each new property that fetches the feedback items
                ShowFeedbackPlaceHolder = false;

                PropertyId = selectedProperty.Id;
                PropertyImageUrl = selectedProperty.ImageUrl;
                // Puts a space after Line1 and commas after Line2 and Town, so Line1 "A", Line2
                // "B", Town "C" and Postcode "D" give "A B, C, D".
                Address = $"{selectedProperty.Address.Line1} {selectedProperty.Address.Line2}, {selectedProperty.Address.Town}, {selectedProperty.Address.Postcode}";

                await GetFeedback();
                
                // Set after the first page has loaded, so the placeholder shows only when that
                // page came back empty or the request failed.
                ShowFeedbackPlaceHolder = !Feedback.Any();

                await ShowInitialFeedback();
            }
        }

        /// <summary>
        /// Finds the feedback item whose id is InitialFeedbackId and stores its index in
        /// ScrollToItemIndex. Pages are loaded one after another until the item turns up or no
        /// pages remain. For example, with 20 items per page, an item that is sixth on page 3 is
        /// found after two extra loads and gets index 45.
        /// </summary>
        private async Task ShowInitialFeedback()
        {
            // Does nothing when no initial feedback id was given or an index is already set.
            while (InitialFeedbackId != 0 && ScrollToItemIndex == -1)
            {
                var feedbackItem =
                    Feedback.FirstOrDefault(x => x.FeedbackResponse.Id == InitialFeedbackId);

                if (feedbackItem != null)
                {
                    var itemIndex = Feedback.IndexOf(feedbackItem);
                    ScrollToItemIndex = itemIndex;
                    break;
                }

                // if the item was not found and another page is available load the next page
                if (!_hasMorePages)
                {
                    break;
                }

                await GetFeedback();
            }
        }

        /// <summary>
        /// Lets the user choose another property from _properties on a selection page and switches
        /// to it. A null result leaves the current property in place.
        /// </summary>
        private async Task ShowSelectProperty()
        {
            var propertySelectionList = new List<PropertySelectionListItem>();

            foreach (var property in _properties)
            {
                propertySelectionList.Add(new PropertySelectionListItem(property));
            }

            var parameters = new Dictionary<string, object>
            {
                {"Items", propertySelectionList}
            };

            var result = await _navigationService.NavigateWithResult<PropertySelectionListViewModel>(parameters) as PropertySelectionListItem;

            if (result != null)
            {
                await SelectProperty(result.PropertyId);
            }
        }

        /// <summary>
        /// Requests the next page for the selected property and appends its items to Feedback.
        /// IsBusy stays on until the request ends. A failure is reported, and the items already
        /// loaded stay in the list.
        /// </summary>
        private async Task GetFeedback()
        {
            try
            {
                IsBusy = true;

                _hasMorePages = false;
                // Incremented before the call, so a failed page is not asked for again; the next
                // request is for the page after it.
                _pageNumber++;

                var feedbackResponse = await _feedbackService.GetFeedback(AppGatewayOptionsHelper.UserTaskJson, _selectedProperty.Id, _pageNumber, PageSize, "date", false);

                if (feedbackResponse == null || feedbackResponse.Content == null ||
                    !feedbackResponse.IsSuccessStatusCode)
                {
                    if (feedbackResponse?.Error != null)
                    {
                        _eventTrackerService.TrackException(feedbackResponse.Error, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.GetFeedback", "Response");
                    }

                    _messageDialog.ErrorAlert("Could not get feedback details, please try again");
                    return;
                }

                _hasMorePages = !feedbackResponse.Content.PagingMetaData.IsLastPage;
                // Reset on the first page so that a first page without a summary shows no received feedback.
                if (_pageNumber == 1)
                {
                    HasReceivedFeedback = false;
                }

                // Summary figures are overwritten only when a page carries a summary, so values
                // from an earlier page stay when a later page has none.
                if (feedbackResponse.Content.FeedbackSummary != null)
                {
                    _feedbackSummary = feedbackResponse.Content.FeedbackSummary;

                    TotalFeedbackAwaiting = _feedbackSummary.TotalFeedbackAwaiting;
                    TotalFeedbackReceived = _feedbackSummary.TotalFeedbackReceived;
                    AveragePresentationRating = _feedbackSummary.AveragePresentationRating;
                    AverageSuitabilityRating = _feedbackSummary.AverageSuitabilityRating;
                    AveragePriceRating = _feedbackSummary.AveragePriceRating;

                    // For example, a summary with 0 received and 2 awaiting leaves
                    // HasReceivedFeedback false.
                    HasReceivedFeedback = _feedbackSummary.TotalFeedbackReceived > 0;
                }

                foreach (var feedbackResponseModel in feedbackResponse.Content.Feedback)
                {
                    var feedbackItem = new FeedbackMyPropertyItemViewModel(feedbackResponseModel);
                    Feedback.Add(feedbackItem);
                }

                // Called after the items are added, so the list shows them while the marking as
                // read goes on separately.
                MarkFeedbackItemsAsRead(feedbackResponse.Content.Feedback);
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.GetFeedback");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Hands the marking to _taskRunner and does not wait for it, so GetFeedback returns
        /// without waiting for any mark-as-read calls.
        /// </summary>
        private void MarkFeedbackItemsAsRead(IList<FeedbackResponseModel> feedbackItems)
        {
            _taskRunner.Run(async () =>
            {
                await MarkFeedbackItemsAsReadAsync(feedbackItems);
            });
        }

        /// <summary>
        /// Marks each unread item that has an id, one at a time. An exception is reported and stops
        /// the remaining items of this batch.
        /// </summary>
        private async Task MarkFeedbackItemsAsReadAsync(IList<FeedbackResponseModel> feedbackItems)
        {
            try
            {
                foreach (var feedbackModel in feedbackItems.Where(x => x.Id.HasValue && x.Status == FeedbackStatus.Unread))
                {
                    await MarkFeedbackItemAsReadAsync(feedbackModel);
                }
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.MarkFeedbackItemsAsRead");
            }
        }

        /// <summary>
        /// Sends the read update for one item, then marks the matching unread feedback notification
        /// as read. Items without an id or property are skipped, because the notification is looked
        /// up by both.
        /// </summary>
        private async Task MarkFeedbackItemAsReadAsync(FeedbackResponseModel feedback)
        {
            if (!feedback.Id.HasValue || feedback.Property == null)
            {
                return;
            }

            var feedbackUpdateResponse = await _feedbackService.MarkAsRead(feedback.Id.Value);

            if (feedbackUpdateResponse?.Error != null)
            {
                _eventTrackerService.TrackException(feedbackUpdateResponse.Error, EventAreaTypes.FeedbackInt, "FeedbackMyPropertyViewModel.MarkFeedbackItemsAsRead", "Response");
            }

            var notification = _notificationController.FindFirstUnreadFeedbackNotification(feedback.Property.Id, feedback.Id.Value);

            if (notification != null)
            {
                await _notificationController.ToggleNotificationIsRead(notification.NotificationId, true);
            }
        }

        /// <summary>
        /// Loads the next page only while the last response said more pages exist. A failed request
        /// also stops it, since GetFeedback leaves _hasMorePages false.
        /// </summary>
        private async Task LoadMoreData()
        {
            if (!_hasMorePages)
            {
                return;
            }

            await GetFeedback();
        }

        /// <summary>
        /// Opens the summary details with the most recent summary, which is null if no page has
        /// returned one yet.
        /// </summary>
        private async Task NavigateToFeedbackDetails()
        {
            _eventTrackerService.TrackEvent("ViewFeedback_Message");

            var parameters = new Dictionary<string, object>
            {
                {"FeedbackSummary", _feedbackSummary}
            };

            await _navigationService.Navigate<FeedbackDetailsViewModel>(parameters);
        }

        private async Task NavigateToFeedbackItemDetails(FeedbackMyPropertyItemViewModel selectedItem)
        {
            var parameters = new Dictionary<string, object>
            {
                {"FeedbackItem", selectedItem}
            };

            await _navigationService.Navigate<FeedbackItemDetailsViewModel>(parameters);
        }

        /// <summary>
        /// Opens a chat with the viewer who left the feedback, about the property shown now.
        /// </summary>
        private async Task MessageViewer(FeedbackMyPropertyItemViewModel selectedItem)
        {
            var parameters = new Dictionary<string, object>
            {
                {"PropertyId", _selectedProperty.Id},
                {"PropertyAddress", _selectedProperty.Address.FormattedAddress},
                {"OtherPartyId", selectedItem.ViewerId},
                {"OtherPartyName", selectedItem.ViewerName}
            };

            await _navigationService.Navigate<ChatViewModel>(parameters);
        }

        #region Properties

        public int InitialPropertyId
        {
            get => _initialPropertyId;
            set => RaiseAndUpdate(ref _initialPropertyId, value);
        }

        public int InitialFeedbackId
        {
            get => _initialFeedbackId;
            set => RaiseAndUpdate(ref _initialFeedbackId, value);
        }

        public IList<FeedbackMyPropertyItemViewModel> Feedback
        {
            get => _feedback;
            set => RaiseAndUpdate(ref _feedback, value);
        }

        public bool AllowPropertySelection
        {
            get => _allowPropertySelection;
            set => RaiseAndUpdate(ref _allowPropertySelection, value);
        }

        public int PropertyId
        {
            get => _propertyId;
            set => RaiseAndUpdate(ref _propertyId, value);
        }

        public string PropertyImageUrl
        {
            get => _propertyImageUrl;
            set => RaiseAndUpdate(ref _propertyImageUrl, value);
        }

        public string Address
        {
            get => _address;
            set => RaiseAndUpdate(ref _address, value);
        }

        public int TotalFeedbackAwaiting
        {
            get => _totalFeedbackAwaiting;
            set => RaiseAndUpdate(ref _totalFeedbackAwaiting, value);
        }

        public int TotalFeedbackReceived
        {
            get => _totalFeedbackReceived;
            set => RaiseAndUpdate(ref _totalFeedbackReceived, value);
        }

        public int AveragePresentationRating
        {
            get => _averagePresentationRating;
            set => RaiseAndUpdate(ref _averagePresentationRating, value);
        }

        public int AverageSuitabilityRating
        {
            get => _averageSuitabilityRating;
            set => RaiseAndUpdate(ref _averageSuitabilityRating, value);
        }

        public int AveragePriceRating
        {
            get => _averagePriceRating;
            set => RaiseAndUpdate(ref _averagePriceRating, value);
        }

        public bool HasReceivedFeedback
        {
            get => _hasRecievedFeedback;
            set => RaiseAndUpdate(ref _hasRecievedFeedback, value);
        }

        /// <summary>
        /// Setting this to false also turns ShowPropertyDetails on. Setting it to true does not
        /// turn the details off again.
        /// </summary>
        public bool ShowPropertyPlaceHolder
        {
            get => _showPropertyPlaceHolder;
            set
            {
                if (!value)
                {
                    ShowPropertyDetails = true;
                }

                RaiseAndUpdate(ref _showPropertyPlaceHolder, value);
            }
        }

        /// <summary>
        /// Setting this to true also hides the property placeholder, which in turn shows the
        /// property details.
        /// </summary>
        public bool ShowFeedbackPlaceHolder
        {
            get => _showFeedbackPlaceHolder;
            set
            {
                if (value)
                {
                    ShowPropertyPlaceHolder = false;
                }

                RaiseAndUpdate(ref _showFeedbackPlaceHolder, value);
            }
        }

        public bool ShowPropertyDetails
        {
            get => _showPropertyDetails;
            set => RaiseAndUpdate(ref _showPropertyDetails, value);
        }

        public int ScrollToItemIndex
        {
            get => _scrollToItemIndex;
            set => RaiseAndUpdate(ref _scrollToItemIndex, value);
        }

        #endregion
    }
}
