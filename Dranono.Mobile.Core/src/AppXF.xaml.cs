/*
 * Xamarin.Forms application whose constructor loads the paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core
{
    public partial class AppXF : Application
    {
        /// <summary>
        /// InitializeComponent is generated from the XAML into the other partial class part.
        /// </summary>
        public AppXF() => InitializeComponent();
    }
}
