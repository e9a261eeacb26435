/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its compiled XAML layout.
 */
using Dranono.Mobile.Core.Common.Base;
using Xamarin.Forms.Xaml;
using Dranono.Mobile.Shared.Common.Converters;

namespace Dranono.Mobile.Core.Property.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListingDescriptionsView : BaseScrollViewPage
    {
        public ListingDescriptionsView()
        {
            // Builds the controls declared in XAML; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
