using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Controls.SimilarListingsControl.Views
{
    [XamlFilePath("Common\\Controls\\SimilarListingsControl\\Views\\SimilarListingContentView.xaml")]
    public partial class SimilarListingContentView : ContentView 
    {
        /// <summary>
        /// Taps work only when the parent's BindingContext exposes PropertySelectedCommand.
        /// </summary>
        public SimilarListingContentView()
        {
            InitializeComponent();
        }
    }
}
