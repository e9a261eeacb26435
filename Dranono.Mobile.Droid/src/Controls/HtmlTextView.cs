/*
 * Text view that takes HTML markup through HtmlText and shows it as styled text.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Runtime;
using Android.Text;
using AndroidX.Core.Text;

namespace Dranono.Mobile.Droid.Controls
{
    public class HtmlTextView : TextView
    {
        private string _htmlText;

        public HtmlTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public HtmlTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public string HtmlText
        {
            get => _htmlText;
            set
            {
                _htmlText = value;
                // The raw markup is kept for the getter, while the view shows the spans parsed in
                // legacy mode.
                var formattedValue = HtmlCompat.FromHtml(value, HtmlCompat.FromHtmlModeLegacy);
                SetText(formattedValue, BufferType.Spannable);
            }
        }
    }
}
