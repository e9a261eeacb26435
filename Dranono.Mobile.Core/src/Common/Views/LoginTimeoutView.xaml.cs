/*
 * Sets up a page from compiled XAML, passing false to its base page, and hides the navigation bar
 * only on iOS.
 */
using Dranono.Mobile.Core.Common.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginTimeoutView : BasePage
    {
        public LoginTimeoutView() : base(false)
        {
            InitializeComponent();
            
            // Other platforms keep the default navigation bar.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
