/*
 * Gives a positive-feedback prompt two commands, both built by RateLimitCommandWrapper.Create. One
 * opens the app-store review page for the running platform, and the other opens a mailto URI
 * addressed to the app team.
 */
using System;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Helpers;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.AppFeedback.ViewModels
{
    public class AppFeedbackHappyViewModel : BaseViewModel
    {
        public Command NavigateToReviewCommand { get; set; }

        public Command NavigateToFeedbackCommand { get; set; }
        public AppFeedbackHappyViewModel()
        {
            NavigateToReviewCommand = RateLimitCommandWrapper.Create(NavigateToReview);
            NavigateToFeedbackCommand = RateLimitCommandWrapper.Create(NavigateToFeedback);
        }

        public void NavigateToReview()
        {
            // Only iOS and Android are handled. On any other runtime platform the command does
            // nothing.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.OpenUri(new Uri("itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID"));
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_NAME"));
            }
        }

        public void NavigateToFeedback()
        {
            // The address comes from SiteConfig, so changing the recipient there also changes the
            // unhappy-feedback page.
            Device.OpenUri(new Uri($"mailto:{SiteConfig.AppTeamEmailAddress}"));
        }
    }
}
