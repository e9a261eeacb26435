using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.HomePages;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Shared.Constants;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public class HomePageNavigationService : IHomePageNavigationService
    {
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;
        private readonly ICacheStorageService _cacheStorageService;
        private readonly IUserService _userService;

        public UserHomePage CurrentUserHomePage { get; set; }

        public HomePageNavigationService(
            INavigationService navigationService,
            IDeviceService deviceService,
            ICacheStorageService cacheStorageService,
            IUserService userService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            _cacheStorageService = cacheStorageService;
            _userService = userService;
        }

        /// <summary>
        /// Sets the home page from the current user state without navigating.
        /// </summary>
        public void SetupUserHomePage()
        {
            CurrentUserHomePage = new UserHomePage(GetAppUserType());
        }

        public async Task NavigateToHomeOnStartup()
        {
            CurrentUserHomePage = new UserHomePage(GetAppUserType());
            await NavigateToHome();
        }
        
        /// <summary>
        /// The home page is worked out again on every call, so it follows the latest user state.
        /// </summary>
        public async Task NavigateToHome()
        {
            CurrentUserHomePage = new UserHomePage(GetAppUserType());

            // On Android the presentation data goes in a bundle. A platform that is neither iOS
            // nor Android does not navigate.
            if (_deviceService.IsiOS())
            {
                await _navigationService.Navigate(CurrentUserHomePage.HomePageUrl, CurrentUserHomePage.Data);
            }
            else if (_deviceService.IsAndroid())
            {
                await _navigationService.NavigateWithPresentationValue(
                    CurrentUserHomePage.HomePageUrl, 
                    CurrentUserHomePage.Data, 
                    new MvxBundle(CurrentUserHomePage.PresentationData));
            }
        }

        /// <summary>
        /// The checks run in order and the first match wins. A single live property is checked
        /// before at least one, so a user with one live property counts as Single, not Multiple.
        /// </summary>
        private AppUserType GetAppUserType()
        {
            var user = _userService.UserModel;

            if (user == null)
            {
               return AppUserType.Onboarding;
            }

            if (user.HasSinglePropertyLive)
            {
                return AppUserType.Single;
            }
                
            if (user.HasAtLeastOnePropertyLive)
            {
                return AppUserType.Multiple;
            }
            
            if (user.IsLoggedIn)
            {
                return AppUserType.NoProperty;
            }

            // Onboarding Flow where user selects whether they have or life or not does not follow
            // standard flow. We have to get TSS to do another pass to work out whether it is a seller
            // and has a live property but the seller has not logged in for a while. If that is the
            // case, we route them to the standard Appstart app to process validation.
            if (_cacheStorageService.Get<int>("OnboardingUserType") == (int)OnboardingSelectedUserType.HaveLiveProperty)
            {
                return AppUserType.AppStart;
            }

            return AppUserType.NotRegistered;
        }
    }
}
