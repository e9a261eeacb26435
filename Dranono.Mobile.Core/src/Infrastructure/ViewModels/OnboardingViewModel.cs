/*
 * Onboarding screen where the user picks seller, buyer, renter or explorer, or chooses to close or
 * log in. Each role choice does four things in order: it records an analytics event, stores the
 * chosen OnboardingUserType as an int in the cache, loads the matching story group into the shared
 * story manager, and opens StoryViewModel. Close and login store None instead, so every exit path
 * writes a user type. Initialize only hides the header.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Infrastructure.ViewModels.Stories;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
	public class OnboardingViewModel : BaseHomePageViewModel
	{
		private readonly IStoryManager _storyManager;
		private readonly IHomePageNavigationService _homePageNavigationService;
		private readonly ICacheStorageService _cacheStorageService;
		/// <summary>
		/// These properties build a new command object on each read.
		/// </summary>
		public IMvxCommand CloseCommand => new MvxCommand(ClosePage);
		public IMvxAsyncCommand SetSellerCommand => new MvxAsyncCommand(SetSeller);
		public IMvxAsyncCommand SetBuyerCommand => new MvxAsyncCommand(SetBuyer);
		public IMvxAsyncCommand SetRenterCommand => new MvxAsyncCommand(SetRenter);
		public IMvxAsyncCommand SetExplorerCommand => new MvxAsyncCommand(SetExplorer);
		public IMvxAsyncCommand LoginCommand => new MvxAsyncCommand(ShowLogin);

		public OnboardingViewModel(IRedirectionService redirectionService, IStoryManager storyManager, IHomePageNavigationService homePageNavigationService,
			ICacheStorageService cacheStorageService, IUserService userService, IHomeHeaderViewModel headerViewModel, ITaskRunner taskRunner) 
			: base(redirectionService, headerViewModel, taskRunner)
		{
			_storyManager = storyManager;
			_homePageNavigationService = homePageNavigationService;
			_cacheStorageService = cacheStorageService;
		}

		public override async Task Initialize()
		{
			ShowHeaderView = false;
			// Completes at once, because nothing here is asynchronous.
			await Task.FromResult(true);
		}

		private void ClosePage()
		{
			TrackUserType(OnboardingUserType.None);
			_eventTrackerService.TrackEvent("Onboarding_SelectedClose");
			// The home page is set up before the message is published, so CurrentUserHomePage in
			// the message is the updated value.
			_homePageNavigationService.SetupUserHomePage();
			_appMessagingCenter.PublishRefreshHomePageMessage(this, _homePageNavigationService.CurrentUserHomePage);
			// Only Android also navigates home explicitly; other platforms only get the refresh
			// message.
			if (_deviceService.IsAndroid())
			{
				_homePageNavigationService.NavigateToHome();
			}
		}

		private async Task ShowLogin()
		{
			TrackUserType(OnboardingUserType.None);
			_eventTrackerService.TrackEvent("Onboarding_SelectedLogin");
			// Login is opened by a URI route rather than by a view model type.
			await _navigationService.Navigate("pba://login");
		}

		private async Task SetSeller()
		{
			_eventTrackerService.TrackEvent("Onboarding_SelectedSeller");
			TrackUserType(OnboardingUserType.Seller);
			_storyManager.LoadStories(StoryGroup.Seller);
			await NavigateToStory();
		}

		private async Task SetBuyer()
		{
			_eventTrackerService.TrackEvent("Onboarding_SelectedBuyer");
			TrackUserType(OnboardingUserType.Buyer);
			_storyManager.LoadStories(StoryGroup.Buyer);
			await NavigateToStory();
		}

		private async Task SetRenter()
		{
			_eventTrackerService.TrackEvent("Onboarding_SelectedRenter");
			TrackUserType(OnboardingUserType.Renter);
			_storyManager.LoadStories(StoryGroup.Renter);
			await NavigateToStory();
		}

		private async Task SetExplorer()
		{
			_eventTrackerService.TrackEvent("Onboarding_SelectedExplorer");
			// The explorer choice maps to the Browser user type and the Browser story group.
			TrackUserType(OnboardingUserType.Browser);
			_storyManager.LoadStories(StoryGroup.Browser);
			await NavigateToStory();
		}

		private void TrackUserType(OnboardingUserType userType)
		{
			// The enum is cast, so the cache holds its integer value under this key.
			_cacheStorageService.Add("OnboardingUserType", (int)userType);
		}

		private async Task NavigateToStory()
		{
			// The same manager instance that LoadStories just filled is handed to the story
			// screen. RefreshHomepageOnClose set to true makes that screen rebuild the home page
			// when it closes.
			var navigationParams = new System.Collections.Generic.Dictionary<string, object> 
			{
				{"StoryManager", _storyManager},
				{"RefreshHomepageOnClose", true}
			};
			await _navigationService.Navigate<StoryViewModel>(navigationParams);
		}
	}
}
