using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.InversionOfControl;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    /// <summary>
    /// A message page with a Return button, given MessageTitle, Message, ShowMessage and
    /// ReturnDestination (a navigation url; without one, Return goes home).
    /// </summary>
    public class MessageReturnViewModel : BaseViewModel
    {
        private string _messageTitle;
        private string _message;
        private bool _showMessage;
        private bool _showHyperlink;

        public string MessageTitle { get => _messageTitle; set => RaiseAndUpdate(ref _messageTitle, value); }
        public string Message { get => _message; set => RaiseAndUpdate(ref _message, value); }
        public bool ShowMessage { get => _showMessage; set => RaiseAndUpdate(ref _showMessage, value); }
        public bool ShowHyperlink { get => _showHyperlink; set => RaiseAndUpdate(ref _showHyperlink, value); }
        public string ReturnDestination { get; set; }

        public string DranonoUrl => Urls.Website.BaseUrl;

        public IMvxCommand NavigateToDranonoWebsiteCommand => new MvxCommand(() => Device.OpenUri(new Uri(DranonoUrl)));

        public IMvxAsyncCommand NavigateToReturnCommand => new MvxAsyncCommand(NavigateToReturn);

        private async Task NavigateToReturn()
        {
            var navigationService = IoC.Container.Get<INavigationService>();
            if (string.IsNullOrEmpty(ReturnDestination))
                await navigationService.NavigateToHome();
            else
                await navigationService.Navigate(ReturnDestination);
        }
    }
}
