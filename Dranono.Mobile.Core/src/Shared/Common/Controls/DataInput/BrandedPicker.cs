using Xamarin.Forms;

namespace Dranono.Mobile.Shared.Common.Controls.DataInput
{
    /// <summary>
    /// The app's picker; the platform draws it in the brand's style.
    /// </summary>
    public class BrandedPicker : Picker
    {
    }
}
