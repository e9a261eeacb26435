/*
 * A XAML-compiled Xamarin.Forms page on BasePage; its constructor passes false to the base and
 * then builds the page from its markup.
 */
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Extensions;
using Dranono.Mobile.Services.Property;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Dranono.Mobile.Shared.Common.Converters;

namespace Dranono.Mobile.Core.Property.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePriceView : BasePage
    {
        public ChangePriceView() : base(false)
        {
            // Creates the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
