/*
 * Code-behind for a compiled XAML view based on StackTemplateControl that only loads its markup.
 */
using Dranono.Mobile.Shared.Controls;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Controls.SimilarListingsControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimilarListingsView : StackTemplateControl
    {
        public SimilarListingsView()
        {
            // Builds the XAML-declared elements; named element fields stay null until this runs.
            InitializeComponent();
        }
    }
}
