/*
 * Shows the view model's street-view URL in an iframe inside a WebView. Each time the page
 * appears, it notifies the view model and loads the HTML. It reports the load as finished after a
 * fixed two-second delay and disables the master-detail swipe gesture. Disappearing turns the
 * gesture back on.
 */
using System;
using Dranono.Mobile.Core.Common.Controls;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.Views;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreetViewContainerView : Common.Base.BasePage
    {
        private readonly IMessageDialog _messageDialog;
        public StreetViewContainerView() : base(false)
        {
            InitializeComponent();
            _messageDialog = IoC.Container.TryGet<IMessageDialog>();

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            StreetViewContainerViewModel viewModel = BindingContext as StreetViewContainerViewModel;
            viewModel?.OnPageAppearing();

            // Without a web view, a view model or a URL, the view model is still told that loading
            // finished, so any loading state ends before the alert. The early return leaves the
            // menu gesture enabled.
            if (WebViewControl == null || viewModel == null || string.IsNullOrEmpty(viewModel.Url))
            {
                viewModel?.OnLoadFinishedSuccess();
                _messageDialog.ErrorAlert("Sorry, the Street View is not available at the moment. Please try later.");
                return;
            }

            // The URL goes straight into the iframe's src attribute. Zero margins and 100% width
            // and height make the frame fill the whole web view.
            string html = $"<html><body style=\"padding:0;margin:0\"><iframe width=\"100%\" height=\"100%\" src=\"{viewModel.Url}\" frameborder=\"0\" allowfullscreen></iframe></body></html>";

            Device.BeginInvokeOnMainThread(() =>
            {
                // The source is assigned on the main thread because it changes a UI control.
                WebViewControl.Source = new HtmlWebViewSource
                {
                    Html = html,
                };
            });

            // Returning false makes the timer fire once, two seconds after each appearance.
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                // Finishing is signalled by elapsed time, not by any page-load event from the web
                // view.
                viewModel?.OnLoadFinishedSuccess();
                return false;
            });

            SetMenuGesture(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            SetMenuGesture(true);
        }

        private void SetMenuGesture(bool status)
        {
            // This does nothing unless the app's main page is a MasterDetailPage.
            if (Application.Current.MainPage is MasterDetailPage masterDetailPage)
                masterDetailPage.IsGestureEnabled = status;

        }
    }
}
