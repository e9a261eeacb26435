/*
 * Loads every conversation thread for the logged-in user, builds a filter list from the properties
 * those threads belong to, and exposes the threads matching the chosen filter. Initialize loads
 * once and then subscribes to refresh and login messages, which only set RefreshRequired. The
 * reload happens on the next ViewAppeared through RefreshMessageList, which skips overlapping
 * runs. LoadListItems pages through the messaging service, rebuilds Filters, then either selects
 * the first filter or reapplies the current one, and assigning SelectedFilter itself triggers
 * FilterVisibleMessages. Tapping a thread records the choice and navigates to the chat with that
 * thread's ids and names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.Extensions;
using Dranono.Mobile.Core.Messaging.Helpers;
using Dranono.Mobile.Core.Messaging.Models;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Messaging.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services.Queries.ThreadListResponse;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Messaging.ViewModels
{
    [LoginRequired]
    public class MessagesThreadListViewModel : NativeBaseViewModel
    {
        const string messageListErrorMessage = "Could not load your messages, please try again";

        /// <summary>
        /// Ids that stand for no real property: -1 selects every thread and 0 groups threads
        /// without a property, while real property ids match only when above 0.
        /// </summary>
        private const int allMessagesPropertyId = -1;
        private const int generalMessagesPropertyId = 0;

        /// <summary>
        /// Not readonly because RebindServices replaces it after a login.
        /// </summary>
        private IMessagingService _messagingService;
        private readonly ITaskRunner _taskRunner;

        private bool _areMessagesVisible = true;
        private List<MessageFilter> _filters;
        private MessageFilter _selectedFilter;
        private List<ConversationThreadSummaryModel> _allConversationListItems;
        private List<ConversationThreadSummaryModel> _filteredConversationListItems;
        private bool _isThreadListEmpty;
        private bool _refreshing;
        private bool _showLoginPrompt;

        /// <summary>
        /// Each of these getters builds a new command object on every read.
        /// </summary>
        public IMvxCommand ItemCommand => new MvxCommand<ConversationThreadSummaryModel>(ConversationItemClicked);
        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(RefreshMessageList);
        public IMvxAsyncCommand NavigateToLoginCommand => new MvxAsyncCommand(NavigateToLogin);

        /// <summary>
        /// Set by the refresh and login subscriptions, and by LoadListItems when it cannot load;
        /// ViewAppeared reads it and RefreshMessageList clears it.
        /// </summary>
        private bool RefreshRequired { get; set; }

        public bool AreMessagesVisible
        {
            get => _areMessagesVisible;
            set => RaiseAndUpdate(ref _areMessagesVisible, value);
        }

        public List<MessageFilter> Filters
        {
            get => _filters;
            set => RaiseAndUpdate(ref _filters, value);
        }

        public MessageFilter SelectedFilter
        {
            get => _selectedFilter;
            // Any assignment, including null, recomputes the visible list at once; a null filter
            // shows every thread.
            set
            {
                RaiseAndUpdate(ref _selectedFilter, value);
                FilterVisibleMessages(_selectedFilter?.PropertyId);
            }
        }

        public List<ConversationThreadSummaryModel> FilteredConversationListItems
        {
            get => _filteredConversationListItems;
            set => RaiseAndUpdate(ref _filteredConversationListItems, value);
        }

        public bool IsThreadListEmpty
        {
            get => _isThreadListEmpty;
            set => RaiseAndUpdate(ref _isThreadListEmpty, value);
        }

        public bool Refreshing
        {
            get => _refreshing;
            set => RaiseAndUpdate(ref _refreshing, value);
        }

        public bool ShowLoginPrompt
        {
            get => _showLoginPrompt;
            set => RaiseAndUpdate(ref _showLoginPrompt, value);
        }

        public MessagesThreadListViewModel(IMessagingService messagingService, ITaskRunner taskrunner)
        {
            _messagingService = messagingService;
            _taskRunner = taskrunner;

            PageTitle = "Your messages";
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The first load runs before the subscriptions exist, so refresh or login messages
            // sent during it are not received.
            await LoadListItems();

            _appMessagingCenter.SubscribeToConversationsRefreshMessage(this,
                (msg) => RefreshRequired = true);

            // A login may bring a different user, so the messaging service is resolved again from
            // the container before the flagged refresh runs.
            _appMessagingCenter.SubscribeToUserLoggedInMessage(this, (msg) =>
            {
                RebindServices();
                RefreshRequired = true;
            });

            IsInitialised = true;
        }

        private void RebindServices()
        {
            _messagingService = Mvx.IoCProvider.Resolve<IMessagingService>();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Logged-out users get the login prompt and no load is attempted, even when a refresh
            // is pending.
            ShowLoginPrompt = !AuthenticationHelper.LoggedInUser.IsLoggedIn;

            if (ShowLoginPrompt)
                return;

            if (RefreshRequired)
            {
                // Started without awaiting, so ViewAppeared returns at once; exceptions from
                // loading are caught inside RefreshMessageList.
                Task.Run(async () =>
                {
                    await RefreshMessageList();
                });
            }
        }

        private async Task RefreshMessageList()
        {
            // Drops a second call while one is running, for example a pull-to-refresh during an
            // appearance-triggered refresh.
            if (Refreshing)
                return;

            Refreshing = true;

            // Cleared before loading, so a failed refresh is not retried automatically on the
            // next appearance unless LoadListItems sets it again.
            RefreshRequired = false;

            try
            {
                await _taskRunner.Run(LoadListItems);
            }
            catch (Exception e)
            {
                // Records the exception under the messaging screen and shows the same alert text
                // used when a page fails to load.
                _eventTrackerService.TrackException(e, EventAreaTypes.MessagingScreen, nameof(MessagesThreadListViewModel) + "." + nameof(RefreshMessageList), nameof(RefreshMessageList), AppGlobals.ToDictionary(true));
                _messageDialog.ErrorAlert(messageListErrorMessage);
            }
            finally
            {
                Refreshing = false;
            }
        }


        /// <summary>
        /// Catches nothing itself, so exceptions reach the caller, but the finally block hides the
        /// loading dialog on the main thread on every path.
        /// </summary>
        private async Task LoadListItems()
        {
            try
            {
                // Offline or logged out: nothing is fetched, the shown list stays as it was, and
                // the flag makes the next appearance try again.
                if (!IsOnline || !AuthenticationHelper.LoggedInUser.IsLoggedIn)
                {
                    RefreshRequired = true;
                    return;
                }

                var response = await LoadAllThreads();

                SetPropertyFilterIds(response);

                _allConversationListItems = response.ToList();

                // On the first load Filters[0] is always All Messages, so every thread is shown.
                // Later loads keep the user's filter and only reapply it, and a kept filter whose
                // property no longer has threads gives an empty list.
                if (SelectedFilter == null)
                {
                    SelectedFilter = Filters[0];
                }
                else
                {
                    FilterVisibleMessages(SelectedFilter?.PropertyId);
                }
            }
            finally
            {
                await _deviceService.InvokeOnMainThreadAsync(() => { _messageDialog.HideLoadingDialog(); });
            }
        }

        /// <summary>
        /// Follows cursor pages until HasNextPage is false or a page fails, starting with an empty
        /// cursor. A failed page breaks the loop and the threads gathered so far are still
        /// returned, so a partial list can follow the error alert. Pages of 20, 20 and 5 threads
        /// give 45 items.
        /// </summary>
        private async Task<IList<ConversationThreadSummaryModel>> LoadAllThreads()
        {
            var threads = new List<ConversationThreadSummaryModel>();
            var hasMorePages = true;
            var cursor = "";

            while (hasMorePages)
            {
                var response = await _messagingService.GetThreads(cursor);

                if (response?.Content?.Data == null || response?.IsSuccessStatusCode == false)
                {
                    _eventTrackerService.TrackException(response?.Error, EventAreaTypes.MessagingScreen, nameof(MessagesThreadListViewModel) + ".LoadListItems");
                    _messageDialog.ErrorAlert(messageListErrorMessage);
                    break;
                }

                threads.AddRange(response.Content.Data.MapToMessageListItems());

                // The next cursor is the last edge's cursor on this page; a missing user, thread
                // set or edge list ends paging.
                if (response.Content.Data.User?.Threads?.ThreadEdges != null && response.Content.Data.User.Threads.PageInfo.HasNextPage)
                    cursor = response.Content.Data.User.Threads.ThreadEdges.Last().Cursor;
                else
                    hasMorePages = false;
            }

            // Newest latest message first, across all pages.
            return threads.OrderByDescending(x => x.LatestMessage.Date.Ticks).ToList();
        }

        /// <summary>
        /// Under a specific filter (id 0 or above) no item gets a separator. Under All Messages or
        /// no filter, the first item and each item whose property differs from the one before it
        /// get one. Items for properties 5, 5, 7, 5 give true, false, true, true, because the list
        /// is ordered by date, not grouped by property.
        /// </summary>
        private void SetSeparators(IList<ConversationThreadSummaryModel> items)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var current = items[i];

                if (SelectedFilter?.PropertyId >= 0)
                {
                    current.ShowSeparator = false;
                    continue;
                }

                if (i == 0)
                {
                    current.ShowSeparator = true;
                    continue;
                }

                var previous = items[i - 1];
                if (previous.LatestMessage.PropertyId != current.LatestMessage.PropertyId)
                {
                    current.ShowSeparator = true;
                }
                else
                {
                    current.ShowSeparator = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the filters from scratch: All Messages first, General messages at index 1 if
        /// any thread has no property or property 0, then one entry per other property in thread
        /// order. Threads for 8, none, 8, 3 give All, General, 8, 3. Duplicates are found by id
        /// alone, so the address of the first thread seen for a property becomes the label.
        /// </summary>
        private void SetPropertyFilterIds(IList<ConversationThreadSummaryModel> threads)
        {
            var eq = new MessageFilterComparer();

            var allMessagesFilter = new MessageFilter("All Messages", allMessagesPropertyId);
            var generalMessagesFilter = new MessageFilter("General messages", generalMessagesPropertyId);

            var filters = new List<MessageFilter>
            {
                allMessagesFilter
            };

            foreach (var thread in threads)
            {
                if (thread.LatestMessage.PropertyId == null || thread.LatestMessage.PropertyId == generalMessagesPropertyId)
                {
                    if (!filters.Contains(generalMessagesFilter, eq))
                    {
                        // Inserted rather than appended so General sits directly after All
                        // Messages even when property filters were added before it.
                        filters.Insert(1, generalMessagesFilter);
                    }
                    continue;
                }

                var filter = new MessageFilter(thread.PropertyAddressText, thread.LatestMessage.PropertyId.Value);

                if (!filters.Contains(filter, eq))
                {
                    filters.Add(filter);
                }
            }

            Filters = filters;
        }

        /// <summary>
        /// Always starts from the full list, so switching filters never narrows an already filtered
        /// list.
        /// </summary>
        private void FilterVisibleMessages(int? propertyId)
        {
            var conversationListItems = new List<ConversationThreadSummaryModel>();

            // With nothing loaded, shows an empty list and the empty state, and SetSeparators is
            // not run.
            if (_allConversationListItems == null || !_allConversationListItems.Any())
            {
                FilteredConversationListItems = conversationListItems;
                IsThreadListEmpty = true;
                return;
            }

            foreach (var conversationListItem in _allConversationListItems)
            {
                // Null and -1 match everything, a positive id matches threads for that property,
                // and 0 matches threads with no property or property 0; any other negative id
                // matches nothing.
                var matchesFilter = propertyId == null
                           || propertyId == allMessagesPropertyId // show all
                           || (propertyId > generalMessagesPropertyId && propertyId == conversationListItem.LatestMessage.PropertyId) // show by property
                           || (propertyId == generalMessagesPropertyId && (conversationListItem.LatestMessage.PropertyId == null || conversationListItem.LatestMessage.PropertyId == generalMessagesPropertyId)); // show general only

                if (matchesFilter)
                {
                    conversationListItems.Add(conversationListItem);
                }
            }

            // Sorted again before separators are set, because separators compare each item with
            // its neighbour.
            conversationListItems = conversationListItems.OrderByDescending(x => x.LatestMessage.Date.Ticks).ToList();

            SetSeparators(conversationListItems);

            FilteredConversationListItems = conversationListItems;

            IsThreadListEmpty = !FilteredConversationListItems.Any();
        }

        private void ConversationItemClicked(ConversationThreadSummaryModel selected)
        {
            NavigateToMessagesView(selected);
        }

        /// <summary>
        /// Group chats pass the joined participant names as OtherPartyName, while one-to-one chats
        /// pass the latest message's other party name.
        /// </summary>
        private void NavigateToMessagesView(ConversationThreadSummaryModel conversation)
        {
            TrackConversationChosen(conversation);

            var parameters = new Dictionary<string, object>
            {
                { "PropertyId", conversation.LatestMessage.PropertyId },
                { "ThreadId", conversation.LatestMessage.ThreadId },
                { "PropertyAddress", conversation.PropertyAddressText },
                { "OtherPartyId", conversation.LatestMessage.OtherPartyId },
                { "OtherPartyName", conversation.IsGroupChat ? conversation.OtherParticipantsNames : conversation.LatestMessage.OtherPartyName },
                { "IsGroupChat", conversation.IsGroupChat }
            };

            _navigationService.Navigate<ChatViewModel>(parameters);
        }

        private void TrackConversationChosen(ConversationThreadSummaryModel conversation)
        {
            // A thread without a property is still tracked; its id is written as the nullable
            // value's string form.
            var data = new Dictionary<string, string>
            {
                { "PropertyId", conversation.LatestMessage.PropertyId.ToString() },
                { "LatestMessageId", conversation.LatestMessage.MessageId.ToString() }
            };

            _eventTrackerService.TrackEvent("ConversationChosen", data);
        }

        private async Task NavigateToLogin()
        {
            await _navigationService.Navigate<LoginViewModel>();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Removes the messaging-center subscriptions made in Initialize, so this view model
            // stops receiving refresh and login messages.
            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }
    }
}
