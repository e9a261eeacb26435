/*
 * Code-behind for a popup page whose XAML layout is compiled at build time.
 */
using Dranono.Mobile.Core.Common.Base;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Review.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewPopupView : BasePopupPage
    {
        public ReviewPopupView()
        {
            // Builds the controls declared in the page's XAML; without this call the popup shows
            // no content.
            InitializeComponent();
        }
    }
}
