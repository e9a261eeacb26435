/*
 * Sets the feedback image's height to half the screen width, rounded up, each time layout gives
 * this view a size.
 */
using System;
using Dranono.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.AppFeedback.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppFeedbackHappyView
    {
        public AppFeedbackHappyView(): base(true)
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // This uses the global screen width, not the allocated width, so a 375-wide screen
            // always gives 188, whatever size this view gets.
            FeedbackImage.HeightRequest = Math.Ceiling(AppGlobals.ScreenSize.Width / 2);
        }
    }
}
