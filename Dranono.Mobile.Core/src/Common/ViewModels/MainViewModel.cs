/*
 * Backs the main tab host, with navigation commands for each tab and the unread-notifications
 * badge text. The constructor subscribes to the notifications-updated and refresh-required
 * messages, and both recompute the badge through UpdateNotificationsCount. It also computes the
 * badge once straight away. ShouldByPassAuth has no state of its own and passes through to the
 * navigation service's IgnoreLoginRequired flag.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class MainViewModel : NativeBaseViewModel
    {
        private readonly INotificationsController _notificationsController;

        /// <summary>
        /// Each read of these command properties builds a new command instance.
        /// </summary>
        public IMvxAsyncCommand ShowHomeCommand => new MvxAsyncCommand(async () => { await _navigationService.Navigate<HomeViewModel>(); });

        public IMvxAsyncCommand ShowPropertySearchCommand => 
            new MvxAsyncCommand(async () => { await _navigationService.Navigate("pba://propertysearch"); });

        public IMvxAsyncCommand ShowNotificationsCommand => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Navigate<NotificationsViewModel>();
        });

        public IMvxAsyncCommand ShowMenuViewModelCommand => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Navigate<MenuViewModel>();
        });

        public IMvxAsyncCommand ShowMessagesTabViewModelCommand => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Navigate<MessagesThreadListViewModel>();
        });

        /// <summary>
        /// Reads and writes the navigation service's flag directly, so a change here is seen by any
        /// other code using that service.
        /// </summary>
        public bool ShouldByPassAuth
        {
            get => _navigationService.IgnoreLoginRequired;
            set => _navigationService.IgnoreLoginRequired = value;
        }


        public MainViewModel(INotificationsController notificationsController)
        {
            _notificationsController = notificationsController;
            // Both subscriptions are set up before the first count, and either message leads to
            // the same refresh.
            _appMessagingCenter.SubscribeToNotificationsUpdatedMessage(this,
                (NotificationsUpdatedMessage msg) => UpdateNotificationsCount());
            _appMessagingCenter.SubscribeToNotificationsRefreshRequiredMessage(this,
                (NotificationsRefreshRequiredMessage msg) => UpdateNotificationsCount());
            UpdateNotificationsCount();
        }

        /// <summary>
        /// A count of zero or less clears the text so no badge is shown; for example 3 becomes "3".
        /// </summary>
        private void UpdateNotificationsCount()
        {
            var count = _notificationsController.GetUnreadNotificationsCount();
            if (count > 0)
            {
                NotificationsCountText = $"{count}";
            }
            else
            {
                NotificationsCountText = string.Empty;
            }
        }

        /// <summary>
        /// Changes go through RaiseAndUpdate so the badge binding refreshes.
        /// </summary>
        private string _notificationsCountText;
        public string NotificationsCountText
        {
            get => _notificationsCountText;
            set => RaiseAndUpdate(ref _notificationsCountText, value);
        }
    }
}
