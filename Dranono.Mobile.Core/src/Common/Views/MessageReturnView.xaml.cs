/*
 * Code-behind for a XAML page that builds its compiled layout when constructed.
 */
using Dranono.Mobile.Core.Common.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageReturnView : BasePage
    {
        /// <summary>
        /// Passes false to the BasePage constructor.
        /// </summary>
        public MessageReturnView() : base(false)
        {
            // Loads the compiled XAML layout.
            InitializeComponent();
        }
    }
}
