/*
 * Gives a negative-feedback prompt one command, built by RateLimitCommandWrapper.Create, which
 * opens a mailto URI addressed to SiteConfig.AppTeamEmailAddress.
 */
using System;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Helpers;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.AppFeedback.ViewModels
{
    public class AppFeedbackUnhappyViewModel : BaseViewModel
    {
        public Command NavigateToFeedbackCommand { get; set; }
        public AppFeedbackUnhappyViewModel()
        {
            NavigateToFeedbackCommand = RateLimitCommandWrapper.Create(NavigateToFeedback);
        }

        public void NavigateToFeedback()
        {
            Device.OpenUri(new Uri($"mailto:{SiteConfig.AppTeamEmailAddress}"));
        }
    }
}
