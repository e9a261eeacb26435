/*
 * Runs the notifications inbox for logged-in users. It loads items from the notifications
 * controller, marks them read when selected and removes them with an undo snackbar. A removed item
 * leaves the list at once but stays queued in NotificationsToBeRemoved. It is only deleted on the
 * controller when the snackbar closes without undo, on refresh or when the view disappears.
 * LastDeletedNotificationIndex and NotificationRemoved record the most recent removal so that undo
 * can put it back in place.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using System;
using System.Collections.ObjectModel;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
    [LoginRequired]
    public class NotificationsViewModel : NativeBaseViewModel
    {
        private readonly INotificationsController _notificationsController;
        private bool _showNoNotificationsPlaceholder;
        private bool _isRefreshing;
        private bool _showLoginPrompt;
        private Action _navigateToMessagesTabAction = null!;
        /// <summary>
        /// The list position of the most recently removed item, or -1 after an undo has used it.
        /// </summary>
        public int LastDeletedNotificationIndex { get; set; }

        public IMvxAsyncCommand<NotificationItemViewModel> SelectNotificationCommand => new MvxAsyncCommand<NotificationItemViewModel>(SelectItem);

        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(RefreshNotificationsList);

        public IMvxAsyncCommand NavigateToLoginCommand => new MvxAsyncCommand(NavigateToLogin);

        public NotificationsViewModel(
            INotificationsController notificationsController)
        {
            PageTitle = "Notifications";

            _notificationsController = notificationsController;

            // Subscribed at construction, not on appearing, so refresh requests are handled even
            // while the view is hidden.
            _appMessagingCenter.SubscribeToNotificationsRefreshRequiredMessage(this, async (c) => await RefreshNotificationsList());
        }

        /// <summary>
        /// Logged-out users get the login prompt and nothing is loaded. Otherwise the
        /// pending-removal list starts empty on each appearance, since earlier removals were sent
        /// in ViewDisappeared.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            ShowLoginPrompt = !AuthenticationHelper.LoggedInUser.IsLoggedIn;
            _notificationsController.NavigateToMessagesTabAction = NavigateToMessagesTabAction;

            if (ShowLoginPrompt)
            {
                return;
            }

            try
            {
                NotificationsToBeRemoved = new List<NotificationItemViewModel>();
                IsRefreshing = true;
                await GetNotifications();
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.NotificationsInbox, "NotificationsViewModel.ViewAppeared");
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        public override async void ViewDisappeared()
        {
            base.ViewDisappearing();
            try
            {
                await RemoveNotifications();
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.NotificationsInbox, "NotificationsViewModel.ViewDisappeared");
            }
        }

        /// <summary>
        /// Pending removals are deleted before the fetch, so the reload starts only once those
        /// deletions have completed.
        /// </summary>
        private async Task RefreshNotificationsList()
        {
            try
            {
                IsRefreshing = true;
                await RemoveNotifications();
                await GetNotifications();
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.NotificationsInbox, "NotificationsViewModel.RefreshNotificationsList");
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Replaces the whole collection rather than editing it, and wires each new item's action
        /// callback back to this view model.
        /// </summary>
        private async Task GetNotifications()
        {
            var notificationItems = await _notificationsController.GetNotifications();
            NotificationsList = new ObservableCollection<NotificationItemViewModel>(notificationItems);
            ShowNoNotificationsPlaceHolder = !NotificationsList.Any();

            foreach (var notification in NotificationsList)
            {
                notification.ShowActions = ShowActions;
            }
        }

        /// <summary>
        /// Opens the item through the controller and then marks it read. The loading dialog is
        /// hidden in finally even when either step throws.
        /// </summary>
        private async Task SelectItem(NotificationItemViewModel notificationItem)
        {
            if (notificationItem == null)
            {
                return;
            }

            try
            {
                _messageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Black);

                await _notificationsController.ViewItem(notificationItem.NotificationId);
                await MarkSelectedItemAsRead(notificationItem);
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.NotificationsInbox, "NotificationsViewModel.SelectItem");
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        private const string Remove = "Remove this notification";

        private async Task ShowActions(NotificationItemViewModel notificationItem)
        {
            // The sheet gets the title, falling back to the message when the title is null. The
            // chosen action text is compared with the Remove label.
            var action = await _messageDialog.BottomSheetDialog(notificationItem.Title ?? notificationItem.Message, Remove);

            if (action == Remove)
            {
                RemoveNotification(notificationItem);
            }
        }

        /// <summary>
        /// Example: with the list [A,B,C], removing B records index 1, queues B at the front of the
        /// pending list and leaves [A,C]. UNDO then inserts the pending item at index 1, giving
        /// [A,B,C] again. Closing the snackbar without undo deletes B instead.
        /// </summary>
        private void RemoveNotification(NotificationItemViewModel notificationItem)
        {
            if (NotificationsList == null || NotificationsToBeRemoved == null)
            {
                return;
            }

            _messageDialog.ShowSnackbar("Notification removed", "UNDO", RestoreRemovedNotification, () => DeleteRemovedNotification(notificationItem));
            LastDeletedNotificationIndex = NotificationsList.IndexOf(notificationItem);
            NotificationRemoved = notificationItem;

            // Inserted at the front so RestoreRemovedNotification can take the most recent removal
            // from index 0.
            NotificationsToBeRemoved.Insert(0, notificationItem);
            NotificationsList.Remove(notificationItem);
        }

        /// <summary>
        /// Undoes only the most recent removal. Setting the index to -1 afterwards stops a second
        /// undo from inserting again.
        /// </summary>
        public Task RestoreRemovedNotification()
        {
            if (NotificationsList == null || NotificationsToBeRemoved?.Count == 0 || LastDeletedNotificationIndex < 0)
            {
                return Task.CompletedTask;
            }

            NotificationsList.Insert(LastDeletedNotificationIndex, NotificationsToBeRemoved[0]);
            NotificationsToBeRemoved.RemoveAt(0);
            NotificationRemoved = null!;
            LastDeletedNotificationIndex = -1;

            return Task.CompletedTask;
        }

        public NotificationItemViewModel? NotificationRemoved { get; set; }

        public List<NotificationItemViewModel>? NotificationsToBeRemoved { get; set; }

        /// <summary>
        /// Deletes the recorded removal, if any. After an undo NotificationRemoved is null, so
        /// nothing is deleted.
        /// </summary>
        public async Task RemoveNotificationCallBack()
        {
            if (NotificationRemoved == null)
            {
                return;
            }

            await DeleteRemovedNotification(NotificationRemoved);
        }

        /// <summary>
        /// Does nothing unless the item is still pending, that is, not undone and not already sent
        /// by RemoveNotifications. After the controller delete it drops every pending entry with
        /// the same id.
        /// </summary>
        private async Task DeleteRemovedNotification(NotificationItemViewModel notificationItem)
        {
            if (NotificationsToBeRemoved == null || !NotificationsToBeRemoved.Contains(notificationItem))
            {
                return;
            }

            var id = notificationItem.NotificationId;
            await _notificationsController.DeleteNotification(id);
            NotificationsToBeRemoved?.RemoveAll(x=>x.NotificationId.Equals(id));
        }

        public async Task RemoveNotifications()
        {
            if (NotificationsToBeRemoved == null || NotificationsToBeRemoved.Count == 0)
            {
                return;
            }

            // Deletions are started from a pool thread and run in parallel. All of them are
            // awaited before the list is cleared.
            var itemsToDelete = NotificationsToBeRemoved.ToList();
            await Task.Run(() =>
            {
                // As this could take sometime doing it in a UI thread can freeze the application
                return Task.WhenAll(itemsToDelete.Select(item => _notificationsController.DeleteNotification(item.NotificationId)));
            });

            // Reached only if every deletion finished; if any throws, the pending list is kept as
            // it was.
            NotificationsToBeRemoved.Clear();
        }

        /// <summary>
        /// Only unread items call the controller. If the toggle fails the item stays unread and a
        /// toast is shown.
        /// </summary>
        private async Task MarkSelectedItemAsRead(NotificationItemViewModel selectedItem)
        {
            if (selectedItem.IsNotRead)
            {
                var isToggled = await _notificationsController.ToggleNotificationIsRead(selectedItem.NotificationId, true);

                if (!isToggled)
                {
                    _messageDialog.ShowToast(AppResources.NotificationsView_MarkAsReadError);
                    return;
                }

                selectedItem.IsNotRead = false;
            }
        }

        private async Task NavigateToLogin()
        {
            await _navigationService.Navigate<LoginViewModel>();
        }

        /// <summary>
        /// Starts as an empty collection, so bindings have a list before the first load.
        /// </summary>
        private ObservableCollection<NotificationItemViewModel> _notificationList = new ObservableCollection<NotificationItemViewModel>();
        public ObservableCollection<NotificationItemViewModel> NotificationsList
        {
            get => _notificationList;
            set => RaiseAndUpdate(ref _notificationList, value);
        }

        public bool ShowNoNotificationsPlaceHolder
        {
            get => _showNoNotificationsPlaceholder;
            set => RaiseAndUpdate(ref _showNoNotificationsPlaceholder, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => RaiseAndUpdate(ref _isRefreshing, value);
        }

        public bool ShowLoginPrompt
        {
            get => _showLoginPrompt;
            set => RaiseAndUpdate(ref _showLoginPrompt, value);
        }

        public Action NavigateToMessagesTabAction
        {
            get => _navigateToMessagesTabAction;
            set => RaiseAndUpdate(ref _navigateToMessagesTabAction, value);
        }
    }
}
