using MvvmCross.Commands;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Diary.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    /// <summary>
    /// The side menu of the main screen: one command per entry, each opening its screen. The
    /// entries are the MainMenu_ texts of AppResources that have a screen.
    /// </summary>
    public class MenuViewModel : NativeBaseViewModel
    {
        public IMvxAsyncCommand ShowHomeCommand => new MvxAsyncCommand(() => _navigationService.NavigateToHome());

        public IMvxAsyncCommand ShowPropertySearchCommand => new MvxAsyncCommand(() => _navigationService.Navigate("pba://propertysearch"));

        public IMvxAsyncCommand ShowMyPropertiesCommand => new MvxAsyncCommand(() => _navigationService.Navigate<PropertyListViewModel>());

        public IMvxAsyncCommand ShowMyTrackedPropertiesCommand => new MvxAsyncCommand(() => _navigationService.Navigate<SavedPropertiesViewModel>());

        public IMvxAsyncCommand ShowOffersCommand => new MvxAsyncCommand(() => _navigationService.Navigate<OffersListTabsViewModel>());

        public IMvxAsyncCommand ShowViewingsCommand => new MvxAsyncCommand(() => _navigationService.Navigate<AppointmentsListViewModel>());

        public IMvxAsyncCommand ShowDiaryCommand => new MvxAsyncCommand(() => _navigationService.Navigate<AvailabilityListViewModel>());

        public IMvxAsyncCommand ShowFeedbackCommand => new MvxAsyncCommand(() => _navigationService.Navigate<FeedbackListViewModel>());

        public IMvxAsyncCommand ShowMessagesCommand => new MvxAsyncCommand(() => _navigationService.Navigate<MessagesThreadListViewModel>());

        public IMvxAsyncCommand ShowNotificationsCommand => new MvxAsyncCommand(() => _navigationService.Navigate<NotificationsViewModel>());

        public IMvxAsyncCommand ShowAccountDetailsCommand => new MvxAsyncCommand(() => _navigationService.Navigate<AccountHomeViewModel>());

        public IMvxAsyncCommand ShowContactDranonoCommand => new MvxAsyncCommand(() => _navigationService.Navigate<ContactUsViewModel>());

        public IMvxAsyncCommand ShowAboutCommand => new MvxAsyncCommand(() => _navigationService.Navigate<AboutViewModel>());
    }
}
