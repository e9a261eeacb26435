/*
 * Code-behind for a Grid whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Controls.DateTimeControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeekdaysHeader : Grid
    {
        public WeekdaysHeader()
        {
            // Creates the XAML-declared children; they don't exist before this call.
            InitializeComponent();
        }
    }
}
