/*
 * Offers a single command that returns to the native home screen. The command is built once in the
 * constructor through RateLimitCommandWrapper and calls Navigator.NavigateToNative for
 * HomeViewModel.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Services.Common.Helpers;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class LoginTimeoutViewModel : ViewModel
    {
        public Command BackToDashboardCommand { get; set; }

        public LoginTimeoutViewModel()
        {
            BackToDashboardCommand = RateLimitCommandWrapper.Create(BackToDashboard);
        }

        private static void BackToDashboard()
        {
            Navigator.NavigateToNative<HomeViewModel>();
        }
    }
}
