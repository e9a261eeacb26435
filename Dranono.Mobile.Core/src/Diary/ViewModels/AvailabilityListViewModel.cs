/*
 * Loads the signed-in user's diary rules for a window around today and shows them as one flat
 * observable list. The list is split into repeated, one-off and open day sections, and the view
 * model picks which empty-state text and contact panel to show. Initialize runs LoadData once;
 * after that, a refresh availability message only sets a flag, and the reload runs when the view
 * next appears. New and edit actions open the detail screen with the current properties and rules.
 * Delete confirms with the user, calls the diary service and patches the list in place. When the
 * user has no diary properties, their property list is fetched so the first property's expert can
 * be messaged or called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels.Stories;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Diary.Services;
using Dranono.Mobile.Services.Diary.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using MyPropertiesResponse = Dranono.Mobile.Services.Property.Services.Queries.MyPropertiesResponse;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Extensions;
using Refit;

namespace Dranono.Mobile.Core.Diary.ViewModels
{
    /// <summary>
    /// Items holds every group in one list, and each group's start is marked only by GroupTitle on
    /// its first item. Code that adds or removes items must keep that marker on the first remaining
    /// item of each group.
    /// </summary>
    [LoginRequired]
    public class AvailabilityListViewModel : NativeBaseViewModel
    {
        private readonly ICacheStorageService _cacheStorageService;
        private readonly IStoryManager _storyManager;
        private readonly ITaskRunner _taskRunner;
        private readonly IDiaryService _diaryService;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IPropertyGraphQLService _propertyGraphQLService;
        /// <summary>
        /// Set by the refresh availability message and read in ViewAppeared to trigger a reload.
        /// The field is private and nothing in this class clears it, so once it is set, every later
        /// appearance reloads.
        /// </summary>
        private bool _refreshRequired;

        /// <summary>
        /// Each property read builds a new command instance, so a binding keeps whichever instance
        /// it read.
        /// </summary>
        public IMvxAsyncCommand NavigateToEmptyStateCommand => new MvxAsyncCommand(NavigateToEmptyStateAction);
        public IMvxAsyncCommand NavigateToHelpCommand => new MvxAsyncCommand(NavigateToAvailabilityHelp);
        public IMvxAsyncCommand<AvailabilityListItemViewModel> EditAvailabilityCommand => new MvxAsyncCommand<AvailabilityListItemViewModel>(EditAvailability);
        public IMvxAsyncCommand<AvailabilityListItemViewModel> DeleteAvailabilityCommand => new MvxAsyncCommand<AvailabilityListItemViewModel>(DeleteAvailability);
        public IMvxAsyncCommand MessageOtherPartyCommand => new MvxAsyncCommand(MessageOtherParty);
        /// <summary>
        /// Runs CallLpp, which dials OtherPartyNumber; that number is only set when
        /// SetUserProperties found an expert.
        /// </summary>
        public IMvxCommand CallOtherPartyCommand => new MvxCommand(CallLpp);

        private bool _showEmptyState;
        public bool ShowEmptyState
        {
            get => _showEmptyState;
            set => SetProperty(ref _showEmptyState, value);
        }

        private bool _showNoPropertiesEmptyState;
        public bool ShowNoPropertiesEmptyState
        {
            get => _showNoPropertiesEmptyState;
            set => SetProperty(ref _showNoPropertiesEmptyState, value);
        }

        private string _emptyStateTitle;
        public string EmptyStateTitle
        {
            get => _emptyStateTitle;
            set => SetProperty(ref _emptyStateTitle, value);
        }

        private string _emptyStateText;
        public string EmptyStateText
        {
            get => _emptyStateText;
            set => SetProperty(ref _emptyStateText, value);
        }

        private string _emptyStateButtonText;
        public string EmptyStateButtonText
        {
            get => _emptyStateButtonText;
            set => SetProperty(ref _emptyStateButtonText, value);
        }

        private bool _enableEmptyStateButton;
        public bool EnableEmptyStateButton
        {
            get => _enableEmptyStateButton;
            set => SetProperty(ref _enableEmptyStateButton, value);
        }

        private bool _showContactAgentMessage;
        public bool ShowContactAgentMessage
        {
            get => _showContactAgentMessage;
            set => SetProperty(ref _showContactAgentMessage, value);
        }

        private bool _showContactAgentComponent;
        public bool ShowContactAgentComponent
        {
            get => _showContactAgentComponent;
            set => SetProperty(ref _showContactAgentComponent, value);
        }

        private bool _showSetNewAvailability;
        public bool ShowSetNewAvailability
        {
            get => _showSetNewAvailability;
            set => SetProperty(ref _showSetNewAvailability, value);
        }

        private int _otherPartyId;
        public int OtherPartyId
        {
            get => _otherPartyId;
            set => SetProperty(ref _otherPartyId, value);
        }

        private bool _isAgentHandlingViewings;
        public bool IsAgentHandlingViewings
        {
            get => _isAgentHandlingViewings;
            set => SetProperty(ref _isAgentHandlingViewings, value);
        }

        private ObservableCollection<AvailabilityListItemViewModel> _items;
        public ObservableCollection<AvailabilityListItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private List<DiaryProperty> _diaryProperties;
        public List<DiaryProperty> DiaryProperties
        {
            get => _diaryProperties;
            set => this.RaiseAndUpdate(ref _diaryProperties, value, nameof(DiaryProperties));
        }
        
        private List<MyPropertiesResponse.Property> _usersProperties;
        public List<MyPropertiesResponse.Property> UsersProperties
        {
            get => _usersProperties;
            set => this.RaiseAndUpdate(ref _usersProperties, value, nameof(UsersProperties));
        }
        
        private string _otherPartyInitials;
        public string OtherPartyInitials
        {
            get => _otherPartyInitials;
            set => SetProperty(ref _otherPartyInitials, value);
        }
                
        private string _otherPartyName;
        public string OtherPartyName
        {
            get => _otherPartyName;
            set => SetProperty(ref _otherPartyName, value);
        }
                
        private string _otherPartyNumber;
        public string OtherPartyNumber
        {
            get => _otherPartyNumber;
            set => SetProperty(ref _otherPartyNumber, value);
        }
                
        private string _otherPartyDescription;
        public string OtherPartyDescription
        {
            get => _otherPartyDescription;
            set => SetProperty(ref _otherPartyDescription, value);
        }
                
        private string _otherPartyTitle;
        public string OtherPartyTitle
        {
            get => _otherPartyTitle;
            set => SetProperty(ref _otherPartyTitle, value);
        }
                
        private bool _showCallOtherParty;
        public bool ShowCallOtherParty
        {
            get => _showCallOtherParty;
            set => SetProperty(ref _showCallOtherParty, value);
        }


        public AvailabilityListViewModel(ICacheStorageService cacheStorageService, IStoryManager storyManager, ITaskRunner taskRunner, IDiaryService diaryService, IDateTimeWrapper dateTimeWrapper, IPropertyGraphQLService propertyGraphQLService)
        {
            _cacheStorageService = cacheStorageService;
            _storyManager = storyManager;
            _taskRunner = taskRunner;
            _diaryService = diaryService;
            _dateTimeWrapper = dateTimeWrapper;
            _propertyGraphQLService = propertyGraphQLService;

            PageTitle = "Your availability";
            // Busy is raised here so the loading state shows before Initialize has started
            // LoadData.
            IsBusy = true;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            // The subscription is made when the view is created, so a refresh message published
            // before then does not set the flag.
            SetupSubscriptions();
        }

        private void SetupSubscriptions()
        {
            Action<MvxMessage> action = msg =>
            {
                _refreshRequired = true;
            };
            _appMessagingCenter.SubscribeToRefreshAvailabilityMessage(this, action);
        }

        public override void ViewAppeared()
        {
            _eventTrackerService.TrackEvent("DiaryEnteredMyAvailability");

            // The first-time story runs through the task runner, so the appearance and the
            // possible reload below do not wait for it.
            _taskRunner.Run(ShowStory);

            if (_refreshRequired)
            {
                // The reload runs on a background task; LoadData itself moves the list building
                // onto the main thread.
                Task.Run(async () => { await LoadData(); });
            }
        }

        private async Task ShowStory()
        {
            // The viewed flag is written before navigating, so the story shows at most once per
            // cache, even if the navigation does not complete.
            if (!_cacheStorageService.Get<bool>("User.HasViewedAvailabilityStory"))
            {
                _cacheStorageService.Add("User.HasViewedAvailabilityStory", true);
                _storyManager.LoadStories(StoryGroup.Availability);
                var navParams = new Dictionary<string, object>
                {
                    {"StoryManager", _storyManager},
                };
                await _navigationService.Navigate<StoryViewModel>(navParams);
            }
        }

        public override async Task Initialize()
        {
            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                IsBusy = true;
                ShowEmptyState = false;
                Items = new ObservableCollection<AvailabilityListItemViewModel>();

               // The window starts seven days before today's UTC date, with a fixed 02:00:00.000Z
               // time written as literal text. For example, if today is day D, the window starts
               // on D-7 and, through the 41 added days below, ends on D+34.
               var startDate = _dateTimeWrapper.UtcNow.Date.Subtract(TimeSpan.FromDays(7)).ToString("yyyy-MM-ddT02:00:00.000Z");

               var endDate = _dateTimeWrapper.UtcNow.Date.Subtract(TimeSpan.FromDays(7))
                    .AddDays(41).ToString("yyyy-MM-ddT02:00:00.000Z");

                // A single request returns both the user's diary properties and their availability
                // rules.
                var response = await _diaryService.GetDiaryInformation(DiaryServiceOptionsHelper.UserTaskJson, startDate, endDate);

                // A null body or a failed status throws here, and the catch below turns it into an
                // error alert and a tracked exception.
                if (response.Content == null || !response.IsSuccessStatusCode)
                {
                    throw new UnsuccessfulRequestException($"{nameof(AvailabilityListViewModel)}.{nameof(LoadData)}", false, response.Error);
                }

                DiaryProperties = response.Content.Properties;
                
                // Only an empty property list fetches the user's properties. A null list skips the
                // fetch but still shows the no-properties empty state below.
                if (DiaryProperties != null && !DiaryProperties.Any())
                {
                    await SetUserProperties();
                }

                // Items is filled on the main thread, in the order repeated, then one-off, then
                // open day; each call adds its group's header to that group's first item.
                _taskRunner.BeginInvokeOnMainThread(() =>
                {
                    LoadGroupedItems(response.Content.Rules?.Where(x => x.GetAvailabilityType() == AvailabilityTypes.WeeklyRepeat), "Repeated:");
                    LoadGroupedItems(response.Content.Rules?.Where(x => x.GetAvailabilityType() == AvailabilityTypes.OneOffPeriod), "One-off:");
                    LoadGroupedItems(response.Content.Rules?.Where(x => x.GetAvailabilityType() == AvailabilityTypes.OneOffDate) , "Open day:");

                    ShowNoPropertiesEmptyState = DiaryProperties == null || !DiaryProperties.Any();
                    // The empty state also covers the case where rules exist but there are no
                    // diary properties.
                    ShowEmptyState = !Items.Any() || ShowNoPropertiesEmptyState;

                    // UsersProperties is only filled by SetUserProperties, so it is null here
                    // unless this load or an earlier one found no diary properties. All() returns
                    // true for an empty list, so an empty property list also counts as
                    // agent-handled.
                    IsAgentHandlingViewings = UsersProperties != null && UsersProperties.All(x => x.AccompaniedViewing); 
                    // Runs last because it reads both IsAgentHandlingViewings and
                    // ShowNoPropertiesEmptyState.
                    SetEmptyStateText();
                });
            }
            catch (Exception e)
            {
                _messageDialog.ErrorAlert("Could not get availability, please try again");
                _eventTrackerService.TrackException(e, EventAreaTypes.Diary, $"{nameof(AvailabilityListViewModel)}.{nameof(LoadData)}", null, AppGlobals.ToDictionary());
            }
            finally
            {
                IsBusy = false;
                _messageDialog.HideLoadingDialog();
            }
        }
        
        private async Task SetUserProperties()
        {
            var response = await _propertyGraphQLService.GetPropertiesList();
            // Stops early only when there is no response, or when the body is missing and the
            // status also failed. Any error on the response is tracked before returning.
            if (response == null || (response.Content == null && !response.IsSuccessStatusCode))
            {
                if (response?.Error != null)
                {
                    _eventTrackerService.TrackException(response.Error, EventAreaTypes.Diary, $"{nameof(SetUserProperties)}.{nameof(Initialize)}", "Response", AppGlobals.ToDictionary());
                }
                return;
            }
            
            var user = response.Content.Data?.User;

            if (user?.Properties == null)
            {
                return;
            }
            
            // Stored before the expert check below, so the agent-handled test and
            // MessageOtherParty can use these properties even when no expert is attached.
            UsersProperties = user.Properties.Nodes;

            var firstProperty = user.Properties.Nodes.FirstOrDefault();

            if (firstProperty?.Expert == null)
            {
                return;
            }

            // The first phone flagged as primary is used. With no phone list, or no primary phone,
            // the number becomes an empty string.
            var phone = firstProperty.Expert.Phones?.Find(x => x.Primary);
            // Missing name parts leave blanks: a null forename with a surname of Smith gives "
            // Smith".
            SetOtherPartyDetails(firstProperty.Expert.UserId, $"{firstProperty.Expert.Contact?.Forename} {firstProperty.Expert.Contact?.Surname}", phone?.Number ?? "");
        }

        private void LoadGroupedItems(IEnumerable<DiaryRule> rules, string groupTitle)
        {
            if(rules == null)
            {
                return;
            }
            
            // Rules are ordered by DateFrom within their group, and each item is given the edit
            // and delete handlers as callbacks.
            var list = rules.OrderBy(x => x.DateFrom).Select(x =>
                new AvailabilityListItemViewModel(
                    x,
                    EditAvailability,
                    DeleteAvailability)).ToList();

            // Only the first item carries the header, so an empty group adds nothing and shows no
            // header.
            var firstItem = list.FirstOrDefault();
            if (firstItem != null)
            {
                firstItem.GroupTitle = groupTitle;
            }

            foreach (var item in list)
            {
                Items.Add(item);
            }
        }

        /// <summary>
        /// Returns the rules in the order they are displayed, across all groups.
        /// </summary>
        private List<DiaryRule> GetAvailabilityDiaryRules() => Items.Select(x => x.DiaryRuleItem).ToList();

        public async Task NavigateToEmptyStateAction()
        {
            // The button stays bound in the agent and no-properties states, so this guard stops
            // navigation while SetEmptyStateText has it disabled.
            if (!EnableEmptyStateButton)
            {
                return;
            }

            var navParams = new Dictionary<string, object>()
            {
                { "DiaryProperties", DiaryProperties },
                {"AvailabilityDiaryRulesItems", GetAvailabilityDiaryRules()}
            };
            
            _eventTrackerService.TrackEvent("AvailabilityNewAvailability");
            await _navigationService.Navigate<AvailabilityDetailViewModel>(navParams);
        }

        private async Task EditAvailability(AvailabilityListItemViewModel item)
        {
            var navParams = new Dictionary<string, object>()
            {
                { "DiaryProperties", DiaryProperties },
                { "IsEditingAvailability", true },
                { "AvailabilityItem", item },
                {"AvailabilityDiaryRulesItems", GetAvailabilityDiaryRules()}
            };

            _eventTrackerService.TrackEvent("AvailabilityEditAvailability");
            await _navigationService.Navigate<AvailabilityDetailViewModel>(navParams);
        }

        private async Task DeleteAvailability(AvailabilityListItemViewModel item)
        {
            // Nothing is sent to the service unless the user confirms.
            var result = await _messageDialog.ConfirmAsync("Are you sure?", "Delete Availability");
            if (!result)
            {
                return;
            }

            try
            {
                _messageDialog.ShowLoadingDialog("Processing...");

                var deleteResult = await _diaryService.DeleteAvailabilityRule(DiaryServiceOptionsHelper.UserTaskJson, item.RuleId);

                // The list only changes when the delete succeeds; a failed status leaves it
                // untouched and shows no message.
                if (deleteResult.IsSuccessStatusCode)
                {
                    // Must run before Remove, because it finds the next item through the deleted
                    // item's current index.
                    AssignGroupTitleToNextAvailableItem(item);

                    Items.Remove(item);

                    // Only the item count is checked here; the no-properties state is not
                    // recalculated after a delete.
                    ShowEmptyState = !Items.Any();
                    _eventTrackerService.TrackEvent("DiaryDeletedAvailability");
                }
                
                // Published whether or not the delete succeeded, as long as the call did not
                // throw.
                _appMessagingCenter.PublishDiaryEventDeletedMessage(this);
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, new Dictionary<string, string>());
                _messageDialog.ShowToast("Something went wrong");
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Moves a group header onto the next item when the headed item is deleted. For example,
        /// with [A "Repeated:", B, C "One-off:"], deleting A gives B the "Repeated:" title.
        /// Deleting C moves nothing, because C is last; and if the next item already has a title,
        /// the group is now empty and nothing moves.
        /// </summary>
        private void AssignGroupTitleToNextAvailableItem(AvailabilityListItemViewModel item)
        {
            if (string.IsNullOrEmpty(item.GroupTitle))
            {
                return;
            }

            var index = Items.IndexOf(item) + 1;
            var nextItem = Items.Count > index ? Items.ElementAt(index) : null;

            if (nextItem != null && string.IsNullOrEmpty(nextItem.GroupTitle))
            {
                nextItem.GroupTitle = item.GroupTitle;
                // B is removed and inserted again at the same index so the collection raises
                // change events and the row redraws with its new title.
                Items.RemoveAt(index);
                Items.Insert(index, nextItem);
            }
        }

        private async Task NavigateToAvailabilityHelp()
        {
            // Unlike ShowStory, this ignores the viewed flag and always opens the stories.
            _storyManager.LoadStories(StoryGroup.Availability);
            var navParams = new Dictionary<string, object>
            {
                {"StoryManager", _storyManager},
            };
            await _navigationService.Navigate<StoryViewModel>(navParams);
        }

        private void SetEmptyStateText()
        {
            // The agent case takes priority over the no-properties case, and the default "no
            // availability set" wording applies only when neither is true.
            if (IsAgentHandlingViewings)
            {
                EmptyStateTitle = "Your agent manages your viewings";
                EmptyStateText = "As part of your package your local agent manages your viewings. This means you do not need to set your availability.";
                EmptyStateButtonText = string.Empty;
                EnableEmptyStateButton = false;
                ShowSetNewAvailability = false;
                ShowContactAgentMessage = true;
                ShowContactAgentComponent = true;
            }
            else if (ShowNoPropertiesEmptyState)
            {
                EmptyStateTitle = "Your advert isn’t live yet";
                EmptyStateText = "Once you property has been published you will be able to set your availability for viewings.";
                EmptyStateButtonText = "Set availability";
                // The button text is shown but the action is disabled until the property has diary
                // properties.
                EnableEmptyStateButton = false;
                ShowContactAgentMessage = false;
                ShowContactAgentComponent = true;
                ShowSetNewAvailability = true;
            }
            else
            {
                EmptyStateTitle = "No availability set";
                EmptyStateText = "Set the times and dates you’re available for viewings. This way, you don’t need to confirm bookings from buyers - they’ll be booked automatically.";
                EmptyStateButtonText = "Set availability";
                EnableEmptyStateButton = true;
                ShowSetNewAvailability = true;
                ShowContactAgentMessage = false;
                ShowContactAgentComponent = false;
            }
        }
        
        /// <summary>
        /// The description and title are fixed text; only the ID, name, initials and number come
        /// from the expert.
        /// </summary>
        private void SetOtherPartyDetails(int expertId, string expertName, string expertNumber)
        {
            OtherPartyId = expertId;
            OtherPartyName = expertName;
            OtherPartyDescription = "Local Property Partner";
            OtherPartyInitials = expertName.GetInitials();
            ShowCallOtherParty = true;
            OtherPartyNumber = expertNumber;
            OtherPartyTitle = "Contact your agent";
        }

        private async Task MessageOtherParty()
        {
            // Uses the same first property that SetUserProperties took the expert from, and does
            // nothing until the user's properties have been loaded.
            var firstProperty = UsersProperties?.FirstOrDefault();

            if (firstProperty == null)
            {
                return;
            }
            
            _eventTrackerService.TrackEvent("AptDetail_MessageOtherParty");

            var navParams = new Dictionary<string, object>()
            {
                {"PropertyId", firstProperty.Id},
                {"PropertyAddress", firstProperty.Address?.FullAddress},
                {"OtherPartyName", OtherPartyName},
                {"OtherPartyId", _otherPartyId},

            };
            
            await _navigationService.Navigate<ChatViewModel>(navParams);
        }

        private void CallLpp()
        {
            _eventTrackerService.TrackEvent("AvailabilityCallOtherLpp");

            // A failure to open the dialer is tracked but not shown to the user.
            try
            {
                _deviceService.OpenPhoneDialer(OtherPartyNumber);
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.Diary, $"{nameof(AvailabilityListViewModel)}.{nameof(CallLpp)}", null, AppGlobals.ToDictionary());
            }
        }
    }
}
