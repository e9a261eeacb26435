/*
 * Xamarin.Forms view whose content is declared in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Controls.SimilarListingsControl.Views
{
    public partial class SimilarListingContentView : ContentView 
    {
        public SimilarListingContentView()
        {
            // Loads the XAML-declared children; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
