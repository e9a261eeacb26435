/*
 * Code-behind for a XAML page derived from BaseScrollViewPage, with XAML compiled ahead of time.
 */
using Dranono.Mobile.Core.Common.Base;

using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Property.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TenancyInfoView : BaseScrollViewPage
	{
		public TenancyInfoView()
		{
			// Builds the controls declared in the page's XAML markup.
			InitializeComponent();
		}
	}
}
