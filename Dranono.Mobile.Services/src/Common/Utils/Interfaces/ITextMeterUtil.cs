/*
 * Measures the size of text laid out at a given width and font size.
 */
namespace Dranono.Mobile.Services.Common.Utils.Interfaces
{
    public interface ITextMeterUtil
    {
        Xamarin.Forms.Size MeasureTextSize(string text, double width, double fontSize, string fontName = null, bool executeOnUIThread = false);
    }
}
