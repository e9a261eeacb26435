/*
 * Backs a screen that sends the user to the website: each of the three commands opens a fixed
 * website URL through the device service. Prepare reads an optional end reason from the navigation
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Utils;
using Url = Dranono.Mobile.Core.Common.Utils.Urls;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class AppBlockedViewModel : NativeBaseViewModel
    {
        public IMvxAsyncCommand OpenWebsiteCommand => new MvxAsyncCommand(OpenWebsite);
        public IMvxAsyncCommand ManageSaleCommand => new MvxAsyncCommand(OpenManageSaleUrl);
        public IMvxAsyncCommand ViewPropertiesCommand => new MvxAsyncCommand(OpenViewPropertiesUrl);
        public InitializeEndReason EndReason { get; set; }

        public string YouCanStillManageText => "You can still manage your sale, view properties and access all features as usual on our website.";
        public string LoginWithExistingText => "Login with your existing email address and password.";

        private async Task OpenWebsite() => await _deviceService.OpenUri(new Uri(Url.Website.BaseUrl));

        private async Task OpenManageSaleUrl() => await _deviceService.OpenUri(new Uri(Url.Website.ManageSale));

        private async Task OpenViewPropertiesUrl() => await _deviceService.OpenUri(new Uri(Url.Website.PropertSearch));

        public override void Prepare(IDictionary<string, object> parameter)
        {
            // When the "EndReason" key is missing, EndReason keeps its default value. When the key
            // holds a value that is not an InitializeEndReason, the unboxing cast throws.
            if (parameter.ContainsKey(nameof(EndReason)))
                EndReason = (InitializeEndReason)parameter[nameof(EndReason)];
        }
    }
}
