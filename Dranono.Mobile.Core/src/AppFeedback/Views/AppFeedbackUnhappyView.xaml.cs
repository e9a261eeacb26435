using System;
using Xamarin.Forms.Xaml;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.AppFeedback.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppFeedbackUnhappyView 
    {
        /// <summary>
        /// The base page shows its alert toolbar item, as on the happy page.
        /// </summary>
        public AppFeedbackUnhappyView() : base(showAlertToolbarItem: true)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Image height is half the screen width, rounded up, not the allocated page width; e.g. a
        /// 375-wide screen gives 188.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            FeedbackImage.HeightRequest = Math.Ceiling(AppGlobals.ScreenSize.Width/2); 
        } 
    }
}
