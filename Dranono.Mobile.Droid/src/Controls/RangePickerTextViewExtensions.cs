/*
 * Extension that makes a TextView clickable and attaches a listener that opens the range picker
 * dialog.
 */
using AndroidX.Fragment.App;
using Android.Widget;
using Android.Views;

namespace Dranono.Mobile.Droid.Controls
{
    public static class RangePickerTextViewExtensions
    {
        public static void AddRangePickerDialog(this TextView textView, FragmentActivity activity, RangePickerOptions options)
        {
            var clickListener = new RangePickerTextViewClickListener(activity, options);
            textView.Clickable = true;
            textView.SetOnClickListener(clickListener);
        }

    }
}
