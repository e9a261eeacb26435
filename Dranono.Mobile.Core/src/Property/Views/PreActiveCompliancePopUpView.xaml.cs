/*
 * Code-behind for a page deriving from BasePopupPage; it only loads its XAML layout.
 */
using Dranono.Mobile.Core.Common.Base;

namespace Dranono.Mobile.Core.Property.Views
{
    public partial class PreActiveCompliancePopUpView : BasePopupPage
    {
        public PreActiveCompliancePopUpView()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
