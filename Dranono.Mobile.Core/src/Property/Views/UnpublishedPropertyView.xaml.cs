/*
 * Code-behind for a XAML-defined page that derives from BaseScrollViewPage.
 */
using Dranono.Mobile.Core.Common.Base;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Property.Views
{
	public partial class UnpublishedPropertyView : BaseScrollViewPage
	{
		public UnpublishedPropertyView()
		{
			// Loads the XAML markup, so named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
