/*
 * Backs a chat screen: it loads one message thread, keeps it up to date by polling, and sends new
 * messages. Initialize finds the thread, either from ThreadId or by searching thread pages for one
 * that includes the other party, then fills ListItems, marks unread messages as read and
 * subscribes to a refresh signal. A cancellable background loop re-fetches the newest page and
 * merges it into the list by MessageId. The loop is restarted when the view appears, when
 * connectivity changes, when the refresh signal arrives and after some sends. Sending adds the
 * message to the list before the server answers and then records the outcome, and the first send
 * in a new conversation creates the thread. LoadEarlierMessages pages backwards from the cursor of
 * the oldest loaded message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Logging;
using Newtonsoft.Json.Linq;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Helpers;
using Refit;
using Dranono.Mobile.Services.Messaging.Models.Domain;
using Dranono.Mobile.Services.Messaging.Services.Extensions;
using Dranono.Mobile.Services.Messaging.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services.Queries;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Xamarin.Forms;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;
using GraphQLResponse = Dranono.Mobile.Services.Common.GraphQL.GraphQLResponse<Dranono.Mobile.Services.Messaging.Services.Queries.MessagesResponse.Data>;
using Xamarin.Essentials;

namespace Dranono.Mobile.Core.Messaging.ViewModels
{
    [LoginRequired]
    public class ChatViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Services passed in through the constructor; the connectivity, dialog, logger,
        /// event-tracking and messaging-center members used below are inherited, since this class
        /// does not declare them.
        /// </summary>
        private readonly INotificationsController _notificationsController;
        private readonly IPropertyDetailService _propertyDetailService;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly ITaskRunner _taskRunner;
        private readonly IMessagingService _messagingService;
        
        /// <summary>
        /// Source for the one refresh loop meant to be running; SpawnRefreshTask cancels the
        /// previous source before replacing it, and ViewDisappeared cancels it.
        /// </summary>
        private CancellationTokenSource _refreshCancellationTokenSource;
        
        /// <summary>
        /// Consecutive messages by the same author on the same day are grouped when they are at
        /// most this many minutes apart.
        /// </summary>
        private const int MessageGroupingThresholdInMinutes = 5;
        /// <summary>
        /// The refresh loop waits this long before its first poll and then RefreshIntervalInSeconds
        /// between polls.
        /// </summary>
        private const int RefreshStartDelayInSeconds = 1;
        private const int RefreshIntervalInSeconds = 15;
        /// <summary>
        /// The InputText setter cuts longer input down to this many characters.
        /// </summary>
        private const int MaxMessageLength = 5000;
        
        public ICommand SendMessageCommand { get; set; }

        /// <summary>
        /// Whether the server reported older messages beyond the last page fetched. It starts true
        /// so the first LoadEarlierMessages call is allowed, and both RetrieveMessages(threadId)
        /// and RetrieveNewMessages overwrite it.
        /// </summary>
        private bool _hasNextPage = true;

        public ChatViewModel(INotificationsController notificationsController, IDateTimeWrapper dateTimeWrapper, ITaskRunner taskRunner, IPropertyDetailService propertyDetailService, IMessagingService messagingService)
        {
            _notificationsController = notificationsController;
            _dateTimeWrapper = dateTimeWrapper;
            _taskRunner = taskRunner;
            _propertyDetailService = propertyDetailService;
            _messagingService = messagingService;
            PageTitle = "Your chat";
            // The send action goes through the rate-limit wrapper, with IsOnline as its
            // can-execute condition; the task from OnSendMessage is handed to HandleFault with the
            // method name instead of being awaited.
            SendMessageCommand = RateLimitCommandWrapper.Create(() => OnSendMessage().HandleFault("OnSendMessage"), () => IsOnline);
        }

        public override async Task Initialize()
        {
            // Shows the name passed in before any thread data arrives; UpdateTitles may replace it
            // later.
            PrivatePageTitle = OtherPartyName;
            try
            {
                // A push notification may arrive without an address, so the address is loaded here
                // from the property id.
                if (IsPushNotification && _propertyId.HasValue)
                {
                    await SetPropertyAddress(_propertyId.Value);
                }

                // "is not > 0" also matches a null OtherPartyId. With no thread id, no push and no
                // usable other party, nothing identifies a conversation. This return, like the one
                // below, skips the IsInitialised assignment, so the refresh loop never polls.
                if (string.IsNullOrWhiteSpace(ThreadId) && !IsPushNotification && OtherPartyId is not > 0)
                {
                    return;
                }
                
                _connectivityService.SubscribeConnectivityChanged(ConnectivityChanged);
                // Sets the offline banner once now; later changes reach it through
                // ConnectivityChanged.
                ShowConnectionDownMessage = !_connectivityService.IsInternetConnected();
                
                var (success, results) = await RetrieveMessages();

                if (!success)
                {
                    return;
                }
                
                PopulateMessages(results);

                // Messages are marked read only after they are in the list, and the refresh
                // subscription is set up last, so a refresh signal cannot arrive before the first
                // load.
                await MarkMessagesRead(results);
                SetupMessageSubscriptions();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleUnexpectedError(ex);
            }
            // Reached after the try block completes or after the catch has reported an exception.
            // RefreshTask waits for this flag, and RetrieveMessages(threadId) uses it to update
            // titles only on the first load.
            IsInitialised = true;
        }

        protected override void HandleConnectivityChanged(bool isOnline)
        {
            // After cancelling any running loop, SpawnRefreshTask starts a new one only when the
            // device is online, so going offline stops polling.
            base.HandleConnectivityChanged(isOnline);
            SpawnRefreshTask();
        }

        /// <summary>
        /// Picks the source of the first page. An existing ThreadId is loaded directly; otherwise,
        /// if both ids are positive, the threads are searched for one with the other party. The
        /// lifted "&gt; 0" comparisons are false for null ids. If neither case applies, it returns
        /// success with an empty list, which shows an empty chat.
        /// </summary>
        private async Task<(bool Success, IList<ConversationMessageModel> Results)> RetrieveMessages()
        {
            IList<ConversationMessageModel> messages = new List<ConversationMessageModel>();
            
            // getting messages using existing thread id
            if (!string.IsNullOrWhiteSpace(ThreadId))
            {
                var (success, results) = await RetrieveMessages(ThreadId);
            
                if (!success)
                {
                    return (false, messages);
                }
                
                messages = results;
            }
            // getting messages using non existing thread id (threadId == null)
            else if (PropertyId > 0 && OtherPartyId > 0)
            {
                var (success, results) = await RetrieveThreadId((int)PropertyId, (int)OtherPartyId);
                
                if (!success)
                {
                    return (false, messages);
                }

                messages = results;
            }
            
            // Returns a new list rather than the one that was filled in.
            return (true, messages.ToList());
        }

        /// <summary>
        /// Fetches one page ending just before the oldest message currently shown. On the first
        /// load ListItems is empty, so the cursor is "" and the newest page comes back. The server
        /// sends newest first (DESC), so the result is reversed into chronological order, e.g.
        /// [m10, m9, m8] becomes [m8, m9, m10].
        /// </summary>
        private async Task<(bool Success, IList<ConversationMessageModel> Results)> RetrieveMessages(string threadId)
        {
            var result = new List<ConversationMessageModel>();

            var cursor = _listItems.FirstOrDefault()?.Cursor ?? "";

            var response = await _messagingService.GetMessages(threadId, cursor, GraphQLSortDirection.DESC);
            
            if (response == null
                || !response.IsSuccessStatusCode
                || response.Content.CheckForGraphQLErrors("Invalid property Id"))
            {
                // On failure the service error is reported and null is returned in place of a
                // list; callers check Success before using it.
                ErrorHandler.HandleServiceException(response?.Error);
                return (false, null);
            }      
            
            if (response.Content != null)
            {
                result.AddRange(response.Content.Data.MapToConversationMessageList());
                _hasNextPage = response.Content.Data.User.Thread.Messages.PageInfo.HasNextPage;
                
                // Page title wont be updated when a back nav has occurred
                if (!IsInitialised)
                {
                    await UpdateTitles(response.Content.Data);                    
                }
            }
            else
            {
                return (false, null);
            }

            // Reversing here keeps ListItems oldest-first, which LoadEarlierMessages and
            // UpdateMessageFlags both rely on.
            result.Reverse();

            return (true, result);
        }

        /// <summary>
        /// Walks the user's thread pages for the property, one GetThreads call per page, and stops
        /// at the first thread whose participants include otherPartyId. It stores that thread's id
        /// in ThreadId and returns its first page of messages. For example, a match on page 2 of 3
        /// costs two GetThreads calls and one GetMessages call.
        /// </summary>
        private async Task<(bool Success, IList<ConversationMessageModel> Results)> RetrieveThreadId(int? propertyId, int otherPartyId)
        {
            bool hasMorePages = true;
            string cursor = "";

            while (hasMorePages)
            {
                ApiResponse<GraphQLResponse<ThreadListResponse.Data>> response = await _messagingService.GetThreads(cursor, propertyId);
                
                // A missing, failed or erroring page ends the search, and the method still returns
                // success with an empty list, so the screen behaves as a new conversation.
                if (response?.Content == null || response?.IsSuccessStatusCode == false || response.Content.CheckForGraphQLErrors(null))
                {
                    break;
                }
                
                foreach (var thread in response.Content.Data.User.Threads.ThreadEdges.Select(thread => thread.Node))
                {
                    if (thread.Participants?.Any(x => x.UserId == otherPartyId) == true)
                    {
                        ThreadId = thread.Id;
                        return await RetrieveMessages(ThreadId);
                    }
                }
                
                if (response.Content.Data.User.Threads.PageInfo.HasNextPage)
                {
                    // The cursor of the last edge on this page asks the server for the page after
                    // it.
                    cursor = response.Content.Data.User.Threads.ThreadEdges.Last().Cursor;
                }
                else
                {
                    hasMorePages = false;
                }
            }

            // No matching thread means no conversation exists yet; the first send then creates one
            // through SendMessage.
            return (true, new List<ConversationMessageModel>());
        }

        /// <summary>
        /// Works out the title from the thread participants, leaving out the logged-in user. A null
        /// participant list leaves everything unchanged. More than one other participant makes this
        /// a group chat; for example, three participants including the user gives two others and
        /// IsGroupChat true.
        /// </summary>
        private async Task UpdateTitles(MessagesResponse.Data responseData)
        {
            var otherParticipants = responseData.User.Thread.Participants?.Where(x => x.UserId != AuthenticationHelper.LoggedInUser.Id);
            
            if (otherParticipants is null)
            {
                return;
            }
            
            IsGroupChat = otherParticipants.Count() > 1;
            
            if (otherParticipants.Any())
            {
                PrivatePageTitle = GetOtherParticipantsNames(otherParticipants);
                PageTitleUpdated = true;

                // A deep link may carry only the thread id, so the other party, the property and,
                // if still empty, the address are filled in from the first other participant and
                // the thread.
                if (IsFromDeepLink)
                {
                    var firstParticipant = otherParticipants.First();
                    OtherPartyId = firstParticipant.UserId;
                    // A null contact gives a name made of a single space, because null values
                    // interpolate as empty text.
                    OtherPartyName = $"{firstParticipant.Contact?.Forename} {firstParticipant.Contact?.Surname}";
                    PropertyId = responseData.User.Thread.Property.Id;
                    if (string.IsNullOrEmpty(PropertyAddress))
                    {
                        if (PropertyId.HasValue)
                        {
                            await SetPropertyAddress(PropertyId.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins "Forename Surname" for each participant that has a non-empty forename, with ", "
        /// between names. For example, contacts (X, Y), null and (P, Q) give "X Y, P Q". A null
        /// surname leaves a trailing space after the forename.
        /// </summary>
        private string GetOtherParticipantsNames(IEnumerable<MessagesResponse.Participant> otherParticipants)
        {
            var sb = new StringBuilder();
            var contacts = otherParticipants.Select(participant => participant.Contact);
            foreach (var contact in contacts)
            {
                if (contact?.Forename is null || contact.Forename.Equals(""))
                {
                    continue;
                }
                
                if (sb.Length != 0)
                {
                    // seperator for non-empty list
                    sb.Append(", ");
                }

                sb.Append($"{contact.Forename} {contact.Surname}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Always fetches the newest page (empty cursor) for polling. It does not touch titles, but
        /// it does overwrite _hasNextPage, and it reverses the page into chronological order like
        /// the paging fetch.
        /// </summary>
        private async Task<(bool Success, IList<ConversationMessageModel> Results)> RetrieveNewMessages(string threadId)
        {
            var result = new List<ConversationMessageModel>();

            var response = await _messagingService.GetMessages(threadId, "", GraphQLSortDirection.DESC);

            if (response == null
                || !response.IsSuccessStatusCode
                || response.Content.CheckForGraphQLErrors(null))
            {
                ErrorHandler.HandleServiceException(response?.Error);
                return (false, null);
            }      
            
            if (response.Content != null)
            {
                result.AddRange(response.Content.Data.MapToConversationMessageList());
                _hasNextPage = response.Content.Data.User.Thread.Messages.PageInfo.HasNextPage;
            }
            else
            {
                return (false, null);
            }

            result.Reverse();

            return (true, result);
        }

        /// <summary>
        /// Builds the item view models on the calling thread, then replaces the whole collection on
        /// the main thread, where the bound list can change. IsChatEmpty is worked out only after
        /// the new items are in.
        /// </summary>
        private void PopulateMessages(IEnumerable<ConversationMessageModel> messages)
        {
            var messageViewModels = new List<MessageItemViewModel>();

            foreach (var message in messages)
            {
                messageViewModels.Add(new MessageItemViewModel(message, IsGroupChat));
            }

            _taskRunner.BeginInvokeOnMainThread(() =>
            {
                UpdateMessageFlags(messageViewModels);
                ListItems.Clear();
                ListItems.AddRange(messageViewModels);
                IsChatEmpty = !ListItems.Any();
            });
        }

        /// <summary>
        /// Walks the list in order. The first message, and any message on a new calendar day, shows
        /// its date. Otherwise, a message grouped with the one before it clears that message's
        /// LastInGroup and its own FirstInGroup. The method only sets these values in that one
        /// direction and never changes them back. For example, A at 10:00, A at 10:03 and B at
        /// 10:04 on one day: the first shows the date, the first two form a group and the third
        /// starts a new one.
        /// </summary>
        private void UpdateMessageFlags(IEnumerable<MessageItemViewModel> messages)
        {
            MessageItemViewModel previousMessage = null;

            foreach (var message in messages)
            {
                if (previousMessage == null || previousMessage.Date.Date != message.Date.Date)
                {
                    message.DateIsVisible = true;
                }
                else if (CheckGroupedMessages(previousMessage, message))
                {
                    previousMessage.LastInGroup = false;
                    message.FirstInGroup = false;
                }

                previousMessage = message;
            }
        }

        /// <summary>
        /// Groups two messages when the author names match and the second is at most five minutes
        /// after the first; 10:00 and 10:05 are grouped, 10:00 and 10:06 are not. Authors are
        /// compared by name, not by id, and a negative difference also passes the check.
        /// </summary>
        private bool CheckGroupedMessages(MessageItemViewModel firstMessage, MessageItemViewModel secondMessage)
        {
            if (firstMessage == null || secondMessage == null)
            {
                return false;
            }

            if (firstMessage.AuthorName != secondMessage.AuthorName)
            {
                return false;
            }

            var timeDifference = secondMessage.Date - firstMessage.Date;

            return timeDifference.TotalMinutes <= MessageGroupingThresholdInMinutes;
        }

        private async Task MarkMessagesRead(IList<ConversationMessageModel> messages)
        {
            // Unread means sent by the other party and not yet viewed by the customer; messages
            // the user sent are never updated here.
            IEnumerable<ConversationMessageModel> unreadMessages = messages.Where(x => x.IsFromOtherParty && !x.ViewedByCustomer);
            
            if (unreadMessages.Any())
            {
                // Sends one update per message, one after another, each with its subject and body
                // plus Read set to true.
                foreach (var message in unreadMessages)
                {
                    var input = new UpdateMessageInput
                                {
                                    Id = message.MessageId,
                                    Subject = message.Subject,
                                    Body = message.Body,
                                    Read = true
                                };
                    await _messagingService.UpdateMessage(input);
                }
                
                // Clears the matching unread-message notifications only when a property id is
                // known, using the property and other party ids.
                if (PropertyId is not null)
                    await _notificationsController.FindUnreadMessageNotificationsAndMarkAsRead((int)PropertyId, (int)OtherPartyId);
            }
        }

        private void SetupMessageSubscriptions()
        {
            // Any "RefreshMessagesData" string message from any sender restarts polling;
            // ViewDisappeared removes this subscription.
            MessagingCenter.Subscribe<string>(this, "RefreshMessagesData", (sender) =>
            {
                SpawnRefreshTask();
            });
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Each time the view appears, a fresh loop is started, replacing any loop still
            // running.
            SpawnRefreshTask();
        }

        /// <summary>
        /// Cancels the current loop first, so at most one loop should keep polling. If the device
        /// is offline, it returns without starting another. The new loop is started with Task.Run
        /// and is not awaited.
        /// </summary>
        private void SpawnRefreshTask()
        {
            if (_refreshCancellationTokenSource != null)
            {
                _refreshCancellationTokenSource.Cancel();
            }
            
            if (!_connectivityService.IsInternetConnected())
            {
                return;
            }
            
            _refreshCancellationTokenSource = new CancellationTokenSource();
            Task.Run(() => RefreshTask(_refreshCancellationTokenSource.Token));
        }

        /// <summary>
        /// The first delay takes no token, so cancelling within the first second still lets one
        /// check run. After that the loop polls every 15 seconds, but only once Initialize has
        /// finished and while online. Cancelling the delay throws TaskCanceledException, which ends
        /// the loop quietly; any other exception is reported and also ends it.
        /// </summary>
        private async Task RefreshTask(CancellationToken cancellationToken)
        {
            try
            {
                _logger.Info("Message refresh task started");
                await Task.Delay(TimeSpan.FromSeconds(RefreshStartDelayInSeconds));
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (IsInitialised && _connectivityService.IsInternetConnected())
                    {
                        await RefreshMessages();
                    }

                    await Task.Delay(TimeSpan.FromSeconds(RefreshIntervalInSeconds), cancellationToken);
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleUnexpectedError(ex);
            }
        }

        /// <summary>
        /// Merges the newest page into the list by MessageId. Known messages are refreshed in place
        /// and unknown ones are added at the end. The lookups run on the polling thread, while the
        /// changes are queued to the main thread.
        /// </summary>
        public async Task RefreshMessages()
        {
            if (ThreadId == null)
            {
                return;
            }
            
            var (success, messages) = await RetrieveNewMessages(ThreadId);
            
            if (!success)
            {
                return;
            }

            foreach (var message in messages)
            {
                var existingMessage = ListItems.FirstOrDefault(x => x.MessageId == message.MessageId);
                if (existingMessage != null)
                {
                    _taskRunner.BeginInvokeOnMainThread(() => existingMessage.Refresh(message, IsGroupChat));
                }
                else
                {
                    _taskRunner.BeginInvokeOnMainThread(() => ListItems.Add(new MessageItemViewModel(message,IsGroupChat)));
                }
            }
            
            // Regrouping is queued after the adds so it sees the merged list; the new messages are
            // then marked read.
            _taskRunner.BeginInvokeOnMainThread(() => UpdateMessageFlags(ListItems));

            await MarkMessagesRead(messages);
        }

        private async Task OnSendMessage()
        {
            if (string.IsNullOrWhiteSpace(InputText))
            {
                return;
            }
            
            try
            {
                // The trimmed text is kept and the box is cleared before the network call, so the
                // input empties at once.
                var messageText = InputText.Trim();

                InputText = string.Empty;

                // With no thread yet, the first send creates one. The refresh loop that follows
                // then loads it, because SendMessage has stored the new ThreadId.
                if (string.IsNullOrEmpty(ThreadId))
                {
                    if (await SendMessage(messageText))
                    {
                        SpawnRefreshTask();
                    }
                    return;
                }
                var message = new ConversationMessageModel
                              {
                                  SenderUserId = AuthenticationHelper.LoggedInUser.Id,
                                  SenderId = AuthenticationHelper.LoggedInUser.Id,
                                  RecipientUserId = (int)OtherPartyId,
                                  RecipientId = (int)OtherPartyId,
                                  OtherPartyName = OtherPartyName,
                                  ThreadId = ThreadId,
                                  PropertyId = PropertyId,
                                  Date = _dateTimeWrapper.UtcNow,
                                  Subject = "Sent from mobile app",
                                  Body = messageText,
                                  HasBeenViewed = false,
                                  IsFromOtherParty = false
                              };

                await SendMessageAndAddtoThread(message);

                // Runs once SendMessageAndAddtoThread returns, whether or not the server accepted
                // the message; only exceptions skip it.
                TrackMessageSent();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleUnexpectedError(ex, "");
            }
        }
        
        /// <summary>
        /// Adds the message to the list and regroups on the main thread before sending, so it
        /// appears at once. On failure the item is marked Error and the failure banner is shown; a
        /// 400 response also restarts polling to resynchronise the list. On success the item takes
        /// the server's message id, so RefreshMessages matches it instead of adding a duplicate.
        /// </summary>
        private async Task SendMessageAndAddtoThread(ConversationMessageModel message)
        {
            var listItem = new MessageItemViewModel(message, IsGroupChat);

            _taskRunner.BeginInvokeOnMainThread(() =>
            {
                ListItems.Add(listItem);
                UpdateMessageFlags(ListItems);
            });

            var input = new SendMessageInput
                        {
                            ThreadId = ThreadId,
                            Subject = "",
                            Body = message.Body,
                            PropertyId = message.PropertyId,
                            SenderId = AuthenticationHelper.LoggedInUser.Id,
                            RecipientId = (int) OtherPartyId
                        };

            var response = await _messagingService.SendMessage(input);

            if (!response.IsSuccessStatusCode ||
                response.Content.CheckForGraphQLErrors(null))
            {
                _eventTrackerService.TrackHandlerException(response.Error,TrackedErrorTypes.UnexpectedApiResponse, AppGlobals.ToDictionary());
                ShowSendFailureMessage = true;
                listItem.Status = MessageItemViewModelStatus.Error;

                if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    SpawnRefreshTask();
                }

                return;
            }

            listItem.MessageId = response.Content.Data.SendMessage.Id;
            listItem.Status = MessageItemViewModelStatus.Sent;
            // Updates IsChatEmpty now that this send has succeeded.
            IsChatEmpty = !ListItems.Any();
        }
        
        /// <summary>
        /// Sends without a thread id. On success it stores the ThreadId from the server, so later
        /// sends take the thread path and polling can run. The failure banner is shown only when
        /// the response has an Error; a 400 response also restarts polling.
        /// </summary>
        private async Task<bool> SendMessage(string messageText)
        {
            var input = new SendMessageInput
                        {
                            Subject = "Sent from mobile app",
                            Body = messageText,
                            PropertyId = PropertyId,
                            SenderId = AuthenticationHelper.LoggedInUser.Id,
                            RecipientId = (int) OtherPartyId
                            
                        };

            var response = await _messagingService.SendMessage(input);

            if (response?.IsSuccessStatusCode == true && !response.Content.CheckForGraphQLErrors(null))
            {
                ThreadId = response.Content.Data.SendMessage.ThreadId;
                IsChatEmpty = false;
                
                return true;
            }
            
            if (response?.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                SpawnRefreshTask();
            }

            if (response?.Error != null)
            {
                ErrorHandler.HandleServiceException(response.Error);
                ShowSendFailureMessage = true;
            }

            
            
            return false;
        }

        /// <summary>
        /// The loading dialog is shown for the whole lookup and hidden in finally, even when an
        /// exception is thrown. A failed response is only tracked, while an exception is tracked
        /// and also shown to the user as an alert.
        /// </summary>
        private async Task SetPropertyAddress(int propertyId)
        {
            try 
            {
                _messageDialog.ShowLoadingDialog(message: "Loading...");
                var reponse = await _propertyDetailService.GetPropertyDetail(propertyId);
                if (reponse is not null && reponse.Content is not null && reponse.IsSuccessStatusCode)
                {
                    PropertyAddress = reponse.Content.Address;
                }
                else if (reponse?.Error is not null)
                {
                    _eventTrackerService.TrackException(reponse.Error, EventAreaTypes.UserException, $"{nameof(ChatViewModel)}.{nameof(SetPropertyAddress)}", "Response", AppGlobals.ToDictionary());
                }
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.UserException, $"{nameof(ChatViewModel)}.{nameof(SetPropertyAddress)}", ex.Message);
                await _messageDialog.ErrorAlertAsync("An unexpected error has occurred, please try again.");
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        private void TrackMessageSent()
        {
            // A null PropertyId or OtherPartyId is sent as an empty string, since a null nullable
            // int formats that way.
            var customDimensions = new Dictionary<string, string>
                                   {
                                       { "PropertyId", PropertyId.ToString() },
                                       { "RecipientUserId", OtherPartyId.ToString() }
                                   };
            
            _eventTrackerService.TrackEvent("MessageSent", customDimensions);
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // Stops polling and drops the refresh subscription, then publishes a refresh so the
            // conversation list can show the latest state of this thread.
            _refreshCancellationTokenSource?.Cancel();
            MessagingCenter.Unsubscribe<string>(this, "RefreshMessagesData");
            _appMessagingCenter.PublishConversationsRefreshMessage(this);
        }

        /// <summary>
        /// Skips the call while a load is running or when the server reported no older page.
        /// RetrieveMessages(threadId) pages from the oldest shown message's cursor.
        /// </summary>
        public async Task LoadEarlierMessages()
        {
            if (IsBusy || !_hasNextPage)
            {
                return;
            }

            try
            {
                IsBusy = true;

                var (success, results) = await RetrieveMessages(ThreadId);
                
                if (success)
                {
                    // Enumerable.Reverse is used here because results is typed as IList, so it
                    // returns a reversed sequence without changing the list. Inserting each item
                    // at index 0 in reverse order keeps the page chronological: [m5, m6, m7] goes
                    // in as m7, m6, m5 and ends up as [m5, m6, m7, ...].
                    foreach (var item in results.Reverse())
                    {
                        ListItems.Insert(0, new MessageItemViewModel(item, IsGroupChat));
                    }

                    // The whole list is regrouped, because the last older message may now group
                    // with the first message that was already shown.
                    UpdateMessageFlags(ListItems);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        private void ConnectivityChanged()
        {
            // Connectivity events may come in on another thread, so the banner is updated on the
            // main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ShowConnectionDownMessage = !_connectivityService.IsInternetConnected();
            });
        }

        /// <summary>
        /// Like the properties after it, raises a change notification through RaiseAndUpdate when
        /// set.
        /// </summary>
        public int? PropertyId
        {
            get => _propertyId;
            set => RaiseAndUpdate(ref _propertyId, value);
        }

        private int? _propertyId;

        public int? OtherPartyId
        {
            get => _otherPartyId;
            set => RaiseAndUpdate(ref _otherPartyId, value);
        }

        private int? _otherPartyId;

        public string OtherPartyName
        {
            get => _otherPartyName;
            set => RaiseAndUpdate(ref _otherPartyName, value);
        }

        private string _otherPartyName;

        /// <summary>
        /// Null until set by navigation, by the thread search or by the first send; RefreshMessages
        /// does nothing while it is null, and the other methods use it to choose the send path.
        /// </summary>
        public string ThreadId
        {
            get => _threadId;
            set => RaiseAndUpdate(ref _threadId, value);
        }

        private string _threadId;

        public string PropertyAddress
        {
            get => _propertyAddress;
            set => RaiseAndUpdate(ref _propertyAddress, value);
        }

        private string _propertyAddress;

        public bool IsPushNotification
        {
            get => _isPushNotification;
            set => RaiseAndUpdate(ref _isPushNotification, value);
        }

        private bool _isPushNotification;

        public bool IsFromDeepLink
        {
            get => _isFromDeepLink;
            set => RaiseAndUpdate(ref _isFromDeepLink, value);
        }

        private bool _isFromDeepLink;

        public bool PageTitleUpdated
        {
            get => _pageTitleUpdated;
            set => RaiseAndUpdate(ref _pageTitleUpdated, value);
        }

        private bool _pageTitleUpdated;

        public bool IsGroupChat
        {
            get => _isGroupChat;
            set => RaiseAndUpdate(ref _isGroupChat, value);
        }

        private bool _isGroupChat;
        
        /// <summary>
        /// Kept oldest-first; the first item's cursor drives paging, and the grouping flags depend
        /// on this order.
        /// </summary>
        public RangeSupportObservableCollection<MessageItemViewModel> ListItems
        {
            get => _listItems;
            set => RaiseAndUpdate(ref _listItems, value);
        }

        private RangeSupportObservableCollection<MessageItemViewModel> _listItems = new RangeSupportObservableCollection<MessageItemViewModel>();

        public bool IsChatEmpty
        {
            get => _isChatEmpty;
            set => RaiseAndUpdate(ref _isChatEmpty, value);
        }

        private bool _isChatEmpty;

        public string InputText
        {
            get => _inputText;
            set
            {
                var inputText = value;
                // For example, 5200 characters are cut to the first 5000 before being stored.
                if (inputText.Length > MaxMessageLength)
                {
                    inputText = inputText.Substring(0, MaxMessageLength);
                }
                RaiseAndUpdate(ref _inputText, inputText);
            }
        }

        private string _inputText = string.Empty;

        public bool ShowConnectionDownMessage
        {
            get => _showDownConnectionMessage;
            set => RaiseAndUpdate(ref _showDownConnectionMessage, value);
        }

        private bool _showDownConnectionMessage;

        public bool ShowSendFailureMessage
        {
            get => _showSendFailureMessage;
            set => RaiseAndUpdate(ref _showSendFailureMessage, value);
        }

        private bool _showSendFailureMessage;
    }
}
